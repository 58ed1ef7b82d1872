/*
 * Wraps a DateEdit found in the control template. Label and Text are kept in fields, so values set
 * before OnApplyTemplate are copied into the child once it is found, and later values go straight
 * to it. Each time the child gains focus, its date is recorded as the value from before the edit.
 */
namespace OAControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Carpa.Windows.Gaml;
    using Carpa.Windows.Controls;

    public class DateTimeControl : Control
    {
        DateEdit dateEdit = null;
        string label = "";
        string text = "";
        /// <summary>
        /// Date the DateEdit held the last time it gained focus; null until the first focus.
        /// </summary>
        DateTime? oldTime = null;

        public DateTimeControl()
            : base()
        {
            DefaultStyleKey = typeof(DateTimeControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must have a part named dateEdit of type DateEdit, because every line
            // after this one uses the result.
            dateEdit = GetTemplateChild("dateEdit") as DateEdit;
            dateEdit.GotFocus += new EventHandler(dateEdit_GotFocus);
            dateEdit.Change += new EventHandler(dateEdit_Change);
            dateEdit.TextChanged += new EventHandler(dateEdit_TextChanged);
            IniDateEdit();
        }

        void dateEdit_TextChanged(object sender, EventArgs e)
        {
        }

        void dateEdit_Change(object sender, EventArgs e)
        {
        }

        void dateEdit_GotFocus(object sender, EventArgs e)
        {
            oldTime = dateEdit.Date;
        }

        void DateEditLostFocus(object sender, EventArgs e)
        {
        }

        public string Label
        {
            get { return label; }
            set
            {
                label = value;
                // Before the template is applied the value is only stored; IniDateEdit copies it
                // across later.
                if (dateEdit != null)
                    dateEdit.Label = label;
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (dateEdit != null)
                    dateEdit.Text = text;
            }
        }

        private void IniDateEdit()
        {
            dateEdit.Label = Label;
            dateEdit.Text = Text;
            dateEdit.ShowLabel = true;
        }
    }
}
