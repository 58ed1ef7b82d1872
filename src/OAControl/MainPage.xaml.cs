/*
 * Hosts a Memorandum control, passes yellow for all four state colours, and reacts to its events.
 * Each date change reported by the control runs BindHoliday, which raises every Saturday and
 * Sunday button that has a date to High1. Pressing Space toggles the selected row item between
 * High1 and Normal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace OAControl
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            memorandum.KeyDown += new KeyEventHandler(memorandum_KeyDown);
            memorandum.SetItemsStateColor(System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow);
            memorandum.OnDateTimeChanged += new Memorandum.DateTimeChanged(memorandum_OnDateTimeChanged);
        }

        void memorandum_OnDateTimeChanged(DateTime datetime)
        {
            BindHoliday();
        }

        private void BindHoliday()
        {
            // Only weekend buttons are changed, and only to High1; buttons with an empty Date are
            // skipped.
            foreach (DateMemoButton btn in memorandum.Items)
            {
                if (btn.Date != "")
                {
                    if (btn.DayOfWeek == DayOfWeek.Sunday || btn.DayOfWeek == DayOfWeek.Saturday)
                    {
                        btn.State = HighlightStates.High1;
                    }
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void memorandum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Any state other than High1 becomes High1, so the Space key cycles between just
                // these two states.
                if (memorandum.SelectRowItem.State == HighlightStates.High1)
                    memorandum.SelectRowItem.State = HighlightStates.Normal;
                else
                    memorandum.SelectRowItem.State = HighlightStates.High1;
            }
        }

    }
}
