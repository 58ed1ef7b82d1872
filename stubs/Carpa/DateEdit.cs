// Stand-in for the Carpa GAML host platform's DateEdit, which can't be had here:
// a plain TextBox whose Text is read as a date. The label is kept, not drawn.
namespace Carpa.Windows.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class DateEdit : TextBox
    {
        public new event EventHandler GotFocus;
        public event EventHandler Change;
        public new event EventHandler TextChanged;

        string label = "";
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        bool showLabel;
        public bool ShowLabel
        {
            get { return showLabel; }
            set { showLabel = value; }
        }

        DateTime? date = null;
        /// <summary>
        /// Text 所表示的日期，不是日期时为 null
        /// </summary>
        public DateTime? Date
        {
            get
            {
                DateTime value;
                if (DateTime.TryParse(Text, out value))
                    return value;
                return null;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (GotFocus != null)
                GotFocus(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (TextChanged != null)
                TextChanged(this, EventArgs.Empty);
            if (Date != date)
            {
                date = Date;
                if (Change != null)
                    Change(this, EventArgs.Empty);
            }
        }
    }
}
