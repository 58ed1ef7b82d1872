/*
 * Shows one month as a Sunday-first grid of 42 date buttons carrying Gregorian and Chinese lunar
 * dates. The constructor builds the buttons, and OnApplyTemplate places them in the template grid
 * and binds the first month. Each later DateTime change rebinds all cells and raises
 * OnDateTimeChanged, including changes from the previous and next buttons.
 */
namespace OAControl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// 月备忘录日历：日到六 7 列，6 行日期按钮
    /// </summary>
    public class Memorandum : Control
    {
        public delegate void DateTimeChanged(DateTime datetime);
        public event DateTimeChanged OnDateTimeChanged;

        TextBlock title;
        ChineseLunisolarCalendar lunarCalendar = new ChineseLunisolarCalendar();

        public Memorandum()
            : base()
        {
            DefaultStyleKey = typeof(Memorandum);
            // Index i maps to row i / 7 and column i % 7, so index 12 is row 1, column 5.
            for (int i = 0; i < 42; i++)
            {
                DateMemoButton btn = new DateMemoButton();
                Grid.SetColumn(btn, i % 7);
                Grid.SetRow(btn, i / 7);
                btn.GotFocus += new RoutedEventHandler(item_GotFocus);
                btn.LostFocus += new RoutedEventHandler(item_LostFocus);
                items.Add(btn);
            }
            // Starts on today's button, with Sunday counting as 0; if the 1st is a Tuesday, the
            // 11th is index 2 + 10 = 12.
            DateTime first = dateTime.AddDays(1 - dateTime.Day);
            selectRowItem = items[(int)first.DayOfWeek + dateTime.Day - 1];
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            title = GetTemplateChild("title") as TextBlock;
            (GetTemplateChild("previous") as Button).Click += new RoutedEventHandler(previous_Click);
            (GetTemplateChild("next") as Button).Click += new RoutedEventHandler(next_Click);
            // Buttons can only join the grid once the template exists, and the template must
            // supply parts named title, previous, next and grid.
            Grid grid = GetTemplateChild("grid") as Grid;
            foreach (DateMemoButton btn in items)
                grid.Children.Add(btn);
            BindMonth();
        }

        List<DateMemoButton> items = new List<DateMemoButton>();
        /// <summary>
        /// 42 个日期按钮
        /// </summary>
        public List<DateMemoButton> Items
        {
            get { return items; }
        }

        DateTime dateTime = DateTime.Today;
        /// <summary>
        /// 显示月份中的一天
        /// </summary>
        public DateTime DateTime
        {
            get { return dateTime; }
            set
            {
                dateTime = value;
                BindMonth();
            }
        }

        DateMemoButton selectRowItem;
        /// <summary>
        /// 最后获得焦点的日期按钮
        /// </summary>
        public DateMemoButton SelectRowItem
        {
            get { return selectRowItem; }
        }

        public void SetItemsStateColor(Color color1, Color color2, Color color3, Color color4)
        {
            foreach (DateMemoButton btn in items)
                btn.SetStateColor(color1, color2, color3, color4);
        }

        /// <summary>
        /// 把 DateTime 所在的月份排入日期按钮
        /// </summary>
        private void BindMonth()
        {
            DateTime first = dateTime.AddDays(1 - dateTime.Day);
            for (int i = 0; i < items.Count; i++)
            {
                DateMemoButton btn = items[i];
                // Cells count back from the 1st: with the 1st on a Tuesday, index 0 is the Sunday
                // two days earlier and index 2 is the 1st.
                DateTime day = first.AddDays(i - (int)first.DayOfWeek);
                // Every cell is reset on each binding, so state and memo don't carry over from the
                // month shown before.
                btn.State = HighlightStates.Normal;
                btn.Memo = "";
                if (day.Month == first.Month)
                {
                    btn.Date = new DateTimeFormat("yyyy-mm-dd", day).DoFormat();
                    btn.DayOfWeek = day.DayOfWeek;
                    btn.GDate = day.Day.ToString();
                    // In a leap year, GetMonth numbers 13 months and GetLeapMonth gives the leap
                    // month's number, so months from it onward drop by one; if the leap month
                    // follows the 6th, months 7 and 8 show as 6 and 7.
                    int month = lunarCalendar.GetMonth(day);
                    int leapMonth = lunarCalendar.GetLeapMonth(lunarCalendar.GetYear(day));
                    if (leapMonth > 0 && month >= leapMonth)
                        month--;
                    btn.LDate = string.Format("{0}-{1}", month, lunarCalendar.GetDayOfMonth(day));
                }
                else
                {
                    // Days outside the month leave their cells blank.
                    btn.Date = "";
                    btn.GDate = "";
                    btn.LDate = "";
                }
                btn.RefData();
            }
            // The DateTime setter can call BindMonth before the template is applied, while title
            // is still null.
            if (title != null)
                title.Text = new DateTimeFormat("yyyy-mm", dateTime).DoFormat();
            if (OnDateTimeChanged != null)
                OnDateTimeChanged(dateTime);
        }

        #region 事件处理

        void previous_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the property so the month is rebound, and AddMonths clamps the day, so
            // March 31 becomes the last day of February.
            DateTime = dateTime.AddMonths(-1);
        }

        void next_Click(object sender, RoutedEventArgs e)
        {
            DateTime = dateTime.AddMonths(1);
        }

        void item_GotFocus(object sender, RoutedEventArgs e)
        {
            // Lost focus does not clear this, so it keeps the last focused button.
            selectRowItem = sender as DateMemoButton;
        }

        void item_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as DateMemoButton).SetLostFocusStype(true);
        }

        #endregion
    }

    /// <summary>
    /// 日期按钮的状态
    /// </summary>
    public static class HighlightStates
    {
        public const int Normal = 0;
        public const int High1 = 1;
    }
}
