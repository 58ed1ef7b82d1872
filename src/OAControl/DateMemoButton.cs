/*
 * Shows one calendar day as a templated WPF control with three labels (a solar date, a lunar date
 * and a memo) over a four-stop gradient background. It highlights on hover, press and focus
 * through named visual states. The colour setters only store lists until a template exists.
 * OnApplyTemplate then finds the template parts, fills the labels, pushes the stored colours into
 * the gradient stops and storyboards, and re-applies State. Mouse presses share a 200 ms timer so
 * that a second press inside that window is raised as OnDoubleClick instead of a press.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Shapes;

namespace OAControl
{
    public class DateMemoButton : Control
    {

        Border border;
        Canvas canvas;
        Label gdate;
        Label ldate;
        Label memo;
        public event DoubleClick OnDoubleClick;

        public DateMemoButton()
        {
            // Ties the control to the style keyed by its own type, which must supply the named
            // parts used below. The timer field initializer has already run, so the Tick
            // subscription is valid here.
            this.DefaultStyleKey = typeof(DateMemoButton);
            timer.Tick += new EventHandler(timer_Tick);
            LostFocusType = 0;
        }


        #region 背景颜色

        List<Color> backColor = new List<Color>();
        /// <summary>
        /// Stores a copy of the caller's list, so later changes to that list have no effect here.
        /// Before the template is applied, the brush update finds no gradient stops and only the
        /// stored copy remains.
        /// </summary>
        public void SetBackColor(List<Color> backColor)
        {
            this.backColor.Clear();
            this.backColor = backColor.GetRange(0, backColor.Count);
            SetBackLinearGradientBrush();
        }

        public void SetBackColor(Color color1, Color color2, Color color3, Color color4)
        {
            this.backColor.Clear();
            this.backColor.Add(color1); this.backColor.Add(color2); this.backColor.Add(color3); this.backColor.Add(color4);
            SetBackLinearGradientBrush();
        }

        List<Color> enterColor = new List<Color>();
        /// <summary>
        /// The copy is kept so OnApplyTemplate can write these colours into the MouseEnter
        /// storyboard again once the template exists.
        /// </summary>
        public void SetEnterColor(List<Color> enterColor)
        {
            this.enterColor.Clear();
            this.enterColor = enterColor.GetRange(0, enterColor.Count);
            SetColorAnimation("MouseEnter", enterColor);
        }

        public void SetEnterColor(Color color1, Color color2, Color color3, Color color4)
        {

            this.enterColor.Clear();
            this.enterColor.Add(color1); this.enterColor.Add(color2); this.enterColor.Add(color3); this.enterColor.Add(color4);
            SetColorAnimation("MouseEnter", enterColor);
            
        }

        List<Color> downColor = new List<Color>();
        public void SetDownColor(List<Color> downColor)
        {
            this.downColor.Clear();
            this.downColor = downColor.GetRange(0, downColor.Count);
            SetColorAnimation("MouseDown", downColor);
        }

        public void SetDownColor(Color color1, Color color2, Color color3, Color color4)
        {
            this.downColor.Clear();
            this.downColor.Add(color1); this.downColor.Add(color2); this.downColor.Add(color3); this.downColor.Add(color4);
            SetColorAnimation("MouseDown", downColor);
        }

        List<Color> stateColor = new List<Color>();
        /// <summary>
        /// Unlike the other setters, this one does not touch the template. The colours are used
        /// only the next time State is set.
        /// </summary>
        public void SetStateColor(List<Color> bColor)
        {
            this.stateColor.Clear();this.stateColor = bColor.GetRange(0, bColor.Count);
        }

        public void SetStateColor(Color color1, Color color2, Color color3, Color color4)
        {
            this.stateColor.Clear();
            this.stateColor.Add(color1); this.stateColor.Add(color2); this.stateColor.Add(color3); this.stateColor.Add(color4);
        }

        //设置背板渐变色
        public void SetBackLinearGradientBrush()
        {
            // Colours past the fourth are ignored, and template stops that are missing are
            // skipped.
            for (int i = 0; i < backColor.Count && i < 4; i++)
            {
                GradientStop myGradientStop;
                if ((myGradientStop = GetTemplateChild(string.Format("backColor{0}", i + 1)) as GradientStop) != null)
                    myGradientStop.SetValue(GradientStop.ColorProperty, backColor[i]);
            }
        }

        /// <summary>
        /// 设置过渡色
        /// </summary>
        /// <param name="ColorAnimationName">StoryBord名称</param>
        /// <param name="colors">颜色列表</param>
        private void SetColorAnimation(string ColorAnimationName, List<Color> colors)
        {
            VisualStateGroup commonStates = GetTemplateChild("CommonStates") as VisualStateGroup;
            if (commonStates != null)
            {
                foreach (VisualState visualState in commonStates.States)
                {
                    if (visualState.Name == ColorAnimationName && visualState.Storyboard != null)
                    {
                        for (int i = 1; i < visualState.Storyboard.Children.Count && i - 1 < colors.Count; i++)
                        {
                            ColorAnimation ca = visualState.Storyboard.Children[i] as ColorAnimation;
                            ca.To = colors[i - 1];
                        }
                        break;
                    }
                }
            }
        }

        private int state = HighlightStates.Normal;
        /// <summary>
        /// 获取或设置按钮状态(1 状态按钮 0 按钮)
        /// </summary>
        public int State
        {
            set
            {
                // Any value other than High1 is stored as Normal.
                if (value == HighlightStates.High1)
                {
                    state = HighlightStates.High1;
                    // If no state colours were set, the MouseLeave animation falls back to the
                    // normal background.
                    SetColorAnimation("MouseLeave", stateColor.Count == 0 ? backColor : stateColor);
                    // Going to MouseEnter first and then to MouseLeave makes the MouseLeave
                    // storyboard run with the colours just written, even when the control is
                    // already in that state.
                    VisualStateManager.GoToState(this, "MouseEnter", true);
                    VisualStateManager.GoToState(this, "MouseLeave", true);
                }
                else
                {
                    state = HighlightStates.Normal;
                    SetColorAnimation("MouseLeave", backColor);
                    VisualStateManager.GoToState(this, "MouseEnter", true);
                    VisualStateManager.GoToState(this, "MouseLeave", true);

                }
            }
            get
            {
                return state;
            }
        }

        /// <summary>
        /// 阳历日期 
        /// </summary> 
        string gDate;
        /// <summary>
        /// Setting the date or memo text does not update the labels. RefData copies these values
        /// into the template labels.
        /// </summary>
        public string GDate
        {
            get { return gDate; }
            set { gDate= value; }
        }

        /// <summary>
        /// 农历日期
        /// </summary> 
        string lDate;
        public string LDate
        {
            get { return lDate; }
            set { lDate = value; }
        }
        /// <summary>
        /// 农历日期
        /// </summary> 
        string chineseDate;
        /// <summary>
        /// Neither ChineseDate nor Date is shown by this control's own code.
        /// </summary>
        public string ChineseDate
        {
            get { return chineseDate; }
            set { chineseDate = value; }
        }
        /// <summary>
        /// 备忘录内容
        /// </summary> 
        string memoText;
        public string Memo
        {
            get { return memoText; }
            set { memoText = value; }
        }


        /// <summary>
        /// 日期
        /// </summary> 
        string date;
        public string Date
        {
            get { 
                return date; 
            }
            set { date = value; }
        }


        /// <summary>
        /// The default value is fully transparent black, and OnApplyTemplate treats that value as
        /// "keep the template's focus stroke".
        /// </summary>
        Color focusColor;
        public Color FocusColor
        {
            get { return focusColor; }
            set { focusColor = value; }
        }

        DayOfWeek dayOfWeek;
        public DayOfWeek DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }

        #endregion
        /// <summary>
        /// 获取模板
        /// 此时不能设置 模板，因为此时模板还没有应用
        /// 模板应用好之后再设置颜色，否则会覆盖掉设置的属性
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            border = GetTemplateChild("border") as Border;
            canvas = GetTemplateChild("canvas") as Canvas;
            gdate= GetTemplateChild("gdate") as Label;
            ldate = GetTemplateChild("ldate") as Label;
            memo = GetTemplateChild("memo") as Label;

            // The labels were only found on the line above, so this is the first point where the
            // stored texts can be shown.
            RefData();

            SetBackLinearGradientBrush();
            // Runs after the brush update on purpose. If only two colours were set, the first two
            // stops are painted first, and then all four stop colours are read back. That yields a
            // complete list for the MouseLeave animation used by State.
            LoadXamlRectBackColor();
            SetColorAnimation("MouseEnter", enterColor);
            SetColorAnimation("MouseDown", downColor);
            // Assigning State to itself replays the State setter now that the storyboards exist.
            State=state;//初始化State属性
            if (this.FocusColor!=Color.FromArgb(0,0,0,0))
                (GetTemplateChild("FocusVisualElement") as Rectangle).Stroke = new SolidColorBrush(this.FocusColor);
        }

        private void LoadXamlRectBackColor()
        {
            // Four or more colours are kept as they are. Anything shorter is replaced by the
            // template's current stop colours.
            if (backColor.Count < 4)
            {
                backColor.Clear();
                for (int i = 1; i < 5; i++)
                {
                    backColor.Add((GetTemplateChild(string.Format("backColor{0}", i)) as GradientStop).Color);
                }
            }
        }






        #region 事件处理

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // While the control is in the High1 state with a full set of at least four state
            // colours, the hover highlight is suppressed so the state colour stays visible.
            if (this.State != HighlightStates.High1 || stateColor.Count<4)
                VisualStateManager.GoToState(this, "MouseEnter", true);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            VisualStateManager.GoToState(this, "MouseLeave", true);

        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (this.State != HighlightStates.High1 || stateColor.Count < 4) 
                VisualStateManager.GoToState(this, "MouseEnter", true);
        }

        /// <summary>
        /// The 200 ms window counts as one double-click. The Tick handler stops the timer, so each
        /// window closes once.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// The base handler is not called. A first press starts the window, takes focus and shows
        /// MouseDown. A second press while the window is open raises OnDoubleClick and does not
        /// show the press visual again. With no OnDoubleClick subscriber, every press is handled as
        /// a first press and restarts the window.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (timer.IsEnabled && OnDoubleClick != null)
            {
                timer.Stop();
                OnDoubleClick(this, e);
            }
            else
            {
                timer.Start();
                this.Focus();
                if (this.State != HighlightStates.High1 || stateColor.Count < 4) 
                    VisualStateManager.GoToState(this, "MouseDown", true);
            }
        }
        #endregion

        #region timer 定时器，时间超过给定时间 timer关闭
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
        }
        #endregion

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
        }

        int lostFocusType;
        /// <summary>
        /// Holds 0 after the UnFocused style and 1 after ShowUnFocusedSelect, and it starts at 0.
        /// This class only writes the value and never reads it.
        /// </summary>
        public int LostFocusType
        {
            set { this.lostFocusType = value; }
            get { return this.lostFocusType; }
        }
        /// <summary>
        /// 设置失去焦点类型
        /// </summary>
        /// <param name="isUnFocused">选中状态显示控件</param>
        public void SetLostFocusStype(bool isUnFocused)
        {
            if (isUnFocused)
            {
                VisualStateManager.GoToState(this, "UnFocused", true);
                LostFocusType = 0;
            }
            else
            {
                VisualStateManager.GoToState(this, "ShowUnFocusedSelect", true);
                LostFocusType = 1;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            VisualStateManager.GoToState(this, "Focused", true);
        }

        #region 刷新数据
        public void RefData()
        {
            // Does nothing until the template has supplied all three labels, so calling it early
            // is harmless. OnApplyTemplate calls it again later.
            if (gdate == null || ldate == null || memo == null) return;
            gdate.Content = this.GDate;
            ldate.Content = this.LDate;
            memo.Content = this.Memo;
        }
        #endregion

    }

    /// <summary>
    /// Signature of the OnDoubleClick event. The sender is the control, and the arguments are the
    /// mouse event of the second press.
    /// </summary>
    public delegate void DoubleClick(object sender, EventArgs e);
   
}
