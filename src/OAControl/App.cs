/*
 * Starts a WPF application on an STA thread whose only window shows a MainPage.
 */
namespace OAControl
{
    using System;
    using System.Windows;

    /// <summary>
    /// 程序入口：在窗口中显示 MainPage
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new Window() { Content = new MainPage() });
        }
    }
}
