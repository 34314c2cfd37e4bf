/*
 * Hosts a toolbox window that docks to the left or right edge of the work area, slides its button
 * column off and back onto the screen, and follows grip drags. OnApplyTemplate looks up the named
 * template parts once and wires their events, and later members rely on those parts. Drag, drop
 * and right-click events from the double-column toolbar are re-raised as this window's own events.
 * The window is made non-activating, and a message hook records which window had focus when a
 * click started so that focus can be sent back once mouse capture changes. Hide and show
 * transitions run as chained DoubleAnimations, tracked by name until they complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace BelraRio.Toolbox
{
    public class ToolboxWindowControl : Window
    {
        /// <summary>
        /// Horizontal drag distance that expands a hidden toolbox while it is dragged away from its
        /// docked edge.
        /// </summary>
        const double expendMoveRange = 100;

        /// <summary>
        /// Win32 values for the extended-style index, the no-activate style bit and the messages
        /// examined in MessageHook.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_CLOSE = 0x0010;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_CAPTURECHANGED = 0x0215;

        /// <summary>
        /// Backing delegates for the public events below; each stays null until a handler is added,
        /// and the On methods check for that.
        /// </summary>
        private EventHandler<DragEventArgs> draging;
        private EventHandler<DragEventArgs> droped;
        private EventHandler<DragEventArgs> dragLeaved;
        private EventHandler design;
        private EventHandler buttonDrag;
        private EventHandler preActived;
        private EventHandler alignmentChanged;

        #region field

        /// <summary>
        /// True while the toolbox is docked on the right; the grid columns are then mirrored, and
        /// ButtonWidth reads column 0 instead of column 2.
        /// </summary>
        private bool isSwap;
        /// <summary>
        /// Set once the template parts are found, so a second OnApplyTemplate does not attach the
        /// part handlers again.
        /// </summary>
        private bool isInit;
        /// <summary>
        /// True from WM_MOUSEACTIVATE until WM_LBUTTONUP, that is, while a click on this window is
        /// in progress; it gates focus recording in MessageHook.
        /// </summary>
        private bool isSet;

        /// <summary>
        /// The wParam of WM_SETFOCUS received during a click, which is the window that lost focus,
        /// kept until focus is sent back on WM_CAPTURECHANGED.
        /// </summary>
        private IntPtr lastActiveHandle;
        private HwndSource hwndSource;
        //动画
        private Dictionary<string, AnimationDescription> currentAnimations;
        #endregion

        /// <summary>
        /// Points the default style key at this type, so the window takes its template, which must
        /// contain the named parts, from the matching theme style.
        /// </summary>
        static ToolboxWindowControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolboxWindowControl), new FrameworkPropertyMetadata(typeof(ToolboxWindowControl)));
        }

        public ToolboxWindowControl()
            : base()
        {
            currentAnimations = new Dictionary<string, AnimationDescription>();
        }

        /// <summary>
        /// Callback run by Animation_Completed after the animation's end value has been written as
        /// the property's local value.
        /// </summary>
        private delegate void AnimationEndHandler(EventArgs e);

        #region properity

        public Point ToolboxPosition
        {
            get { return new Point(this.Left, this.Top); }
            set
            {
                this.Left = value.X;
                this.Top = value.Y;
            }
        }

        /// <summary>
        /// Passed straight through to the toolbar part, so this and CurrentDragIndex need the
        /// template applied first.
        /// </summary>
        public bool IsCanDrop
        {
            get { return DoubleColumnToolbar.IsCanDrop; }
            set { DoubleColumnToolbar.IsCanDrop = value; }
        }

        public int CurrentDragIndex
        {
            get
            {
                 return DoubleColumnToolbar.CurrentDragIndex;
            }
        }

        //初始化的定位, 左对齐or右对齐
        public HorizontalAlignment Alignment
        {
            get
            {
                return isSwap ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
            // Any value other than Left, including Center and Stretch, docks the toolbox right.
            // Only a real change mirrors the grid through Swap(0), which moves the grip by no
            // offset and raises AlignmentChanged, and then points the grip at the new side.
            set
            {
                bool swap = (value != HorizontalAlignment.Left);
                if (swap != isSwap)
                {
                    isSwap = swap;
                    Swap(0);
                    this.Grip.IsLeft = !swap;
                }
            }
        }

        /// <summary>
        /// The hidden state is stored on the grip, not in this window.
        /// </summary>
        public bool IsHide
        {
            get { return this.Grip.IsHide; }
            set
            {
                this.Grip.IsHide = value;
            }
        }

        /// <summary>
        /// Both accessors apply the template on demand, so callers can reach the parts before the
        /// window is shown.
        /// </summary>
        public DoubleColumnToolbarContainer Toolbar
        {
            get
            {
                EnsureTemplate();
                return DoubleColumnToolbar;
            }
        }

        public Panel SubToolbarPanel
        {
            get
            {
                EnsureTemplate();
                return SubToolbarContainer;
            }
        }

        /// <summary>
        /// Declared width of the button column: column 0 when docked right and column 2 when docked
        /// left. It reads Width.Value, not ActualWidth.
        /// </summary>
        private double ButtonWidth
        {
            get
            {
                if(isSwap)
                {
                    return MainGrid.ColumnDefinitions[0].Width.Value;
                }
                return MainGrid.ColumnDefinitions[2].Width.Value;
            }
        }

        /// <summary>
        /// While hidden, the width is the sum of the measured widths of columns 2 and 1 whatever
        /// the alignment; otherwise it is the full window width.
        /// </summary>
        public Rect DisplayRect
        {
            get
            {
                return new Rect
                {
                    X = this.Left,
                    Y = this.Top,
                    Width = IsHide ? MainGrid.ColumnDefinitions[2].ActualWidth + MainGrid.ColumnDefinitions[1].ActualWidth : this.ActualWidth,
                    Height = this.ActualHeight
                };
            }
        }

        private bool isMultiLine;
        public bool IsMultiLine
        {
            get
            {
                return this.isMultiLine;
            }
            // The setter always calls OnMultiLineChanged, which does nothing when the button
            // column already has the width for this mode.
            set
            {
                this.isMultiLine = value;
                this.OnMultiLineChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Only Add ensures the template; Remove and Clear expect it to be applied already, since
        /// the toolbar part is null until then.
        /// </summary>
        public void Add(UIElement element)
        {
            EnsureTemplate();
            DoubleColumnToolbar.Add(element);
        }

        public void Remove(UIElement element)
        {
            DoubleColumnToolbar.Remove(element);
        }

        public void Clear()
        {
            DoubleColumnToolbar.Clear();
        }

        /// <summary>
        /// The sub toolbar shows one element at a time, and opening another replaces the current
        /// one.
        /// </summary>
        public void OpenSubTool(FrameworkElement element)
        {
            SubToolbarContainer.Children.Clear();
            SubToolbarContainer.Children.Add(element);
        }

        public void CloseSubTool()
        {
            SubToolbarContainer.Children.Clear();
        }
        #endregion

        #region template property

        private Grid MainGrid { get; set; }

        private Border ToolbarBorder { get; set; }

        private DoubleColumnToolbarContainer DoubleColumnToolbar { get; set; }

        private Panel SubToolbarContainer { get; set; }

        private DockPanel GripContainer { get; set; }

        private ToolboxGrip Grip { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// A null menu is ignored. Otherwise the menu becomes this window's ContextMenu with
        /// matching flow direction, and its Closed handler detaches itself and clears the property,
        /// so showing the same menu again does not stack handlers.
        /// </summary>
        public void ShowContextMenu(ContextMenu menu)
        {
            if (menu != null)
            {
                ContextMenu = menu;
                if (FlowDirection != menu.FlowDirection)
                {
                    menu.FlowDirection = this.FlowDirection;
                }

                menu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                menu.IsOpen = true;
            }
        }

        public new void Hide()
        {
            base.Hide();
            // 强行关闭弹出panel
            if (DoubleColumnToolbar.IsOverflowOpen)
            {
                DoubleColumnToolbar.IsOverflowOpen = false;
            }
        }
        #endregion

        #region events

        /// <summary>
        /// Explicit accessors store handlers in the private delegate fields, which the On methods
        /// invoke.
        /// </summary>
        public event EventHandler<DragEventArgs> Draging
        {
            add { draging += value; }
            remove { draging -= value; }
        }

        public event EventHandler<DragEventArgs> Droped
        {
            add { droped += value; }
            remove { droped -= value; }
        }
        /// <summary>
        /// The Drag Files Go Out Of The Window
        /// </summary>
        public event EventHandler<DragEventArgs> DragLeaved
        {
            add { dragLeaved += value; }
            remove { dragLeaved -= value; }
        }

        public event EventHandler Design
        {
            add { design += value; }
            remove { design -= value; }
        }

        public event EventHandler ButtonDrag
        {
            add { buttonDrag += value; }
            remove { buttonDrag -= value; }
        }

        public event EventHandler PreActived
        {
            add { preActived += value; }
            remove { preActived -= value; }
        }
        
        public event EventHandler AlignmentChanged
        {
            add { alignmentChanged += value;}
            remove { alignmentChanged -= value;}
        }
        #endregion

        #region overiteds the windows events
        /// <summary>
        /// The lookup runs once. A missing or wrongly typed part leaves its property null, so the
        /// first dereference below throws NullReferenceException.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!isInit)
            {
                #region find template controls
                MainGrid = FindControl<Grid>("MainGrid");
                // Caps the grid at the work area height so the content is never laid out taller
                // than the usable screen.
                MainGrid.MaxHeight = SystemParameters.WorkArea.Height;

                ToolbarBorder = FindControl<Border>("ToolbarBorder");
                // Rounded on the right, the outer side while docked left; ToolGrip_Lefted flips
                // the corners when the side changes.
                ToolbarBorder.CornerRadius = new CornerRadius(0, 5, 5, 0);


                // Toolbar events go to the private handlers below, which re-raise them through
                // this window's events.
                DoubleColumnToolbar = FindControl<DoubleColumnToolbarContainer>("DoubleColumnToolbar");
                DoubleColumnToolbar.Draging += new EventHandler<DragEventArgs>(ToolbarContainer_Draging);
                DoubleColumnToolbar.Droped += new EventHandler<DragEventArgs>(ToolbarContainer_Droped);
                DoubleColumnToolbar.DragLeaved += new EventHandler<DragEventArgs>(ToolbarContainer_DragLeaved);
                DoubleColumnToolbar.RightClicked += new EventHandler(ToolbarContainer_RightClicked);
                DoubleColumnToolbar.ButtonDrag += new EventHandler(ButtonContainer_ButtonDraging);
                DoubleColumnToolbar.IsMultiLineChanged += new EventHandler(this.DoubleColumnToolbar_IsMultiLineChanged);

                SubToolbarContainer = FindControl<Panel>("SubToolbarContainer");

                GripContainer = FindControl<DockPanel>("GripContainer");

                Grip = FindControl<ToolboxGrip>("Grip");
                // The grip starts on the left to match isSwap being false.
                Grip.IsLeft = true;
                Grip.Refrence = this;
                Grip.Lefted += new EventHandler(ToolGrip_Lefted);
                Grip.Hided += new EventHandler(ToolGrip_Hided);
                Grip.Move += new EventHandler<MoveEventArgs>(ToolGrip_Move);
                #endregion
                isInit = true;
            }
        }

        /// <summary>
        /// Copies the toolbar's mode into IsMultiLine, whose setter resizes the columns and the
        /// window.
        /// </summary>
        void DoubleColumnToolbar_IsMultiLineChanged(object sender, EventArgs e)
        {
            this.IsMultiLine = this.DoubleColumnToolbar.IsMultiLine;
        }

        /// <summary>
        /// Applies the template as soon as the window is initialized, so the parts exist before any
        /// property or method uses them, and keeps the window from activating when shown.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.ApplyTemplate();
            this.ShowActivated = false;
            isSet = false;
        }

        /// <summary>
        /// Once the native handle exists, WS_EX_NOACTIVATE is added to the current extended style
        /// so clicks do not activate the window, and MessageHook is attached to its HwndSource.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            WindowInteropHelper help = new WindowInteropHelper(this);
            Win32.SetWindowLong(
                help.Handle,
                GWL_EXSTYLE,
                Win32.GetWindowLong(help.Handle, GWL_EXSTYLE) | WS_EX_NOACTIVATE
            );

            hwndSource = HwndSource.FromHwnd(help.Handle);
            hwndSource.AddHook(MessageHook);
        }

        /// <summary>
        /// The hook is removed only if no handler cancelled the close; a cancelled close leaves the
        /// window hooked.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && hwndSource != null)
            {
                hwndSource.RemoveHook(MessageHook);
                hwndSource = null;
            }
        }

        /// <summary>
        /// Keeps the window's bottom inside the work area by pulling Top up. The taskbar terms
        /// cancel: the test is Top + height &lt;= work height, and the shift is Top + height - work
        /// height. Example: work height 1040, rendered height 300 and Top 900 give 1200 &gt; 1040,
        /// so Top becomes 740.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size renderSize = base.MeasureOverride(availableSize);

            Size workSize = GetWorkAreaSize();
            Size taskbarSize = GetTaskbarSize();
            bool fitsScreen = (workSize.Height + taskbarSize.Height - renderSize.Height - this.Top) >= taskbarSize.Height;
            if (!fitsScreen)
            {
                this.Top -= (taskbarSize.Height - workSize.Height + renderSize.Height - taskbarSize.Height + this.Top);
            }
            return renderSize;
        }

        /// <summary>
        /// The hook itself calls DefWindowProc for each message except WM_CLOSE and returns that
        /// result without setting handled.
        /// </summary>
        private IntPtr MessageHook(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            IntPtr result = IntPtr.Zero;

            // 鼠标的左键按下后的消息, Windows Message WM_MOUSEACTIVATE : Sent when the cursor is in an inactive window and the user presses a mouse button.
            // The parent window receives this message only if the child window passes it to the DefWindowProc function.
            if (msg == WM_MOUSEACTIVATE)
            {
                // A click is starting on this inactive window: listeners are told first, and isSet
                // enables recording of the focus handle.
                OnPreActived(this, EventArgs.Empty);
                isSet = true;
            }

            // Returning here skips the default window procedure, which would otherwise destroy the
            // window on WM_CLOSE.
            if (msg == WM_CLOSE)
            {
                return IntPtr.Zero;
            }

            result = Win32.DefWindowProc(hwnd, msg, wParam, lParam);

            // Button up ends the click; once isSet is cleared, a later WM_CAPTURECHANGED can
            // restore focus.
            if (msg == WM_LBUTTONUP)
            {
                isSet = false;
            }

            // The handle is recorded only during a click, so focus changes at other times are
            // ignored.
            if (msg == WM_SETFOCUS && isSet)
            {
                lastActiveHandle = wParam;
            }

            // After the click, the recorded window gets WM_SETFOCUS with this window given as the
            // one losing focus. The handle is then cleared, so this happens once per click.
            if (!isSet && lastActiveHandle != IntPtr.Zero && msg == WM_CAPTURECHANGED)
            {
                Win32.SendMessage(lastActiveHandle, WM_SETFOCUS, new WindowInteropHelper(this).Handle, IntPtr.Zero);
                lastActiveHandle = IntPtr.Zero;
            }
            return result;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns the named template element if it exists and is a T; otherwise it returns
        /// default(T), which is null for the reference types used here.
        /// </summary>
        private T FindControl<T>(string name)
        {
            object obj = this.Template.FindName(name, this);
            if (obj != null && obj is T)
                return (T)obj;
            return default(T);
        }

        /// <summary>
        /// Runs the initialize path, and with it ApplyTemplate, when no template is set yet and the
        /// parts were never found.
        /// </summary>
        private void EnsureTemplate()
        {
            if (this.Template == null && !isInit)
                this.OnInitialized(EventArgs.Empty);
        }

        private Size GetWorkAreaSize()
        {
            Rect workRect = SystemParameters.WorkArea;
            return new Size(workRect.Width, SystemParameters.WorkArea.Height);
        }

        /// <summary>
        /// Per dimension, primary screen size minus work area size, plus one. With a 1080-high
        /// screen and a 1040-high work area, the height is 41; MeasureOverride is the only caller,
        /// and there it cancels out.
        /// </summary>
        private Size GetTaskbarSize()
        {
            return new Size(
                SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width + 1,
                SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height + 1);

        }

        /// <summary>
        /// Clamps number so that the span from number to number + offset stays within [min, max],
        /// and the lower bound wins if the span cannot fit. Example: min 0, max 1920 and offset 300
        /// turn 1700 into 1620 and -20 into 0.
        /// </summary>
        private double GetRightNumber(double min, double max, double number, double offset)
        {
            double fixnumber = number;
            if (number < min)
            {
                fixnumber = min;
            }
            else if (number + offset > max)
            {
                fixnumber = max - offset;
            }
            return fixnumber;
        }

        /// <summary>
        /// Mirrors a grid horizontally: outer column sizes trade places pairwise, Left and Right
        /// alignments flip, and each child moves to the mirrored column.
        /// </summary>
        private void SwapGridByCol(Grid grid)
        {
            int colCount = grid.ColumnDefinitions.Count;
            // Pairs column i with its mirror; with an odd count, the middle column stays put.
            for (int i = 0; i < colCount / 2; i++)
            {
                SwapGridColLength(grid.ColumnDefinitions[i], grid.ColumnDefinitions[colCount - i - 1]);
            }

            FrameworkElement fe;
            int oldCol;
            int oldColSpan;
            // 控件的排序修改
            foreach (UIElement item in grid.Children)
            {
                fe = item as FrameworkElement;
                if (fe != null && fe.HorizontalAlignment != HorizontalAlignment.Stretch)
                {
                    if (fe.HorizontalAlignment == HorizontalAlignment.Left)
                    {
                        fe.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                    else
                    {
                        fe.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }

                oldCol = Grid.GetColumn(item);
                oldColSpan = Grid.GetColumnSpan(item);
                // The new start is count - start - span, so the child covers the mirrored range.
                // With three columns, column 0 with span 1 moves to 2, and column 0 with span 2
                // moves to 1 and still spans two.
                Grid.SetColumn(item, colCount - (oldCol + 1) - (oldColSpan - 1));
            }
        }

        /// <summary>
        /// Swaps Width and MinWidth between two columns, saving c1's values before they are
        /// overwritten.
        /// </summary>
        private void SwapGridColLength(ColumnDefinition c1, ColumnDefinition c2)
        {
            GridLength oldLength = c1.Width;
            double oldMinWidh = c1.MinWidth;

            c1.Width = c2.Width;
            c1.MinWidth = c2.MinWidth;

            c2.MinWidth = oldMinWidh;
            c2.Width = oldLength;
        }

        /// <summary>
        /// Duration grows with distance: (|from - to| + 1) * Speed milliseconds, so 0 to 46 at 0.8
        /// takes 37.6 ms. HoldEnd keeps the end value until Animation_Completed writes it as a
        /// local value and removes the animation.
        /// </summary>
        private void BuildAnimation(AnimationDescription des)
        {
            double step = Math.Abs(des.FromValue - des.ToValue) + 1;
            step = Math.Max(1, step);
            TimeSpan time = TimeSpan.FromMilliseconds(step * des.Speed);
            DoubleAnimation animation = new DoubleAnimation(
                des.FromValue,
                des.ToValue,
                new Duration(time),
                FillBehavior.HoldEnd);

            // The GUID suffix makes each name unique, because the name keys currentAnimations and
            // Animation_Completed finds the description through the clock's timeline name.
            animation.Name = des.Property.ToString() + Guid.NewGuid().ToString("N");
            
            animation.Completed += new EventHandler(Animation_Completed);

            des.RunningAnimation = animation;
            // Registered before BeginAnimation starts the clock, so the completion lookup finds
            // the entry.
            currentAnimations.Add(animation.Name, des);
            ((IAnimatable)des.Element).BeginAnimation(des.Property, animation);
        }
        /// <summary>
        /// 交换面板和px调整
        /// </summary>
        /// <param name="offset"></param>
        private void Swap(double offset)
        {
            // 背景颠倒
            SwapGridByCol(MainGrid);
            // The grip moves by the same offset the caller applies to the window's X, and
            // AlignmentChanged is raised on each swap, including Swap(0) from the Alignment
            // setter.
            Grip.Swap(offset);
            OnAlignmentChanged(this, EventArgs.Empty);
        }

        #endregion

        #region on custom events

        /// <summary>
        /// Each On method invokes its handlers only when at least one is attached.
        /// </summary>
        private void OnDroped(object sender, DragEventArgs e)
        {
            if (droped != null)
                droped(sender, e);
        }

        private void OnDraging(object sender, DragEventArgs e)
        {
            if (draging != null)
                draging(sender, e);
        }

        private void OnDragLeaved(object sender, DragEventArgs e)
        {
            if (dragLeaved != null)
                dragLeaved(sender, e);
        }

        private void OnDesign(object sender, EventArgs e)
        {
            if (design != null)
                design(sender, e);
        }

        private void OnButtonDrag(object sender, EventArgs e)
        {
            if (buttonDrag != null)
                buttonDrag(sender, e);
        }

        private void OnPreActived(object sender, EventArgs e)
        {
            if (preActived!=null)
            {
                preActived(sender, e);
            }
        }

        private void OnAlignmentChanged(object sender, EventArgs e)
        {
            if (alignmentChanged != null)
            {
                this.alignmentChanged(sender, e);
            }
        }

        #region 触发界面模式转换


        /// <summary>
        /// Sets both outer columns to 92 in multi-line mode or 46 otherwise, changes the window
        /// width by twice the difference and passes the mode to the toolbar. Docked left, the
        /// window grows to the right. Docked right, Left moves by the same amount so the right edge
        /// stays put, and is then kept on screen.
        /// </summary>
        private void OnMultiLineChanged(object sender, EventArgs e)
        {
            Double newColumnWidth= this.IsMultiLine ? 92 : 46;
            // The difference is measured on the current button column: switching from 46 to 92
            // gives 46, so Width grows by 92, and switching back gives -46.
            Double deltaWidth = newColumnWidth - this.MainGrid.ColumnDefinitions[this.isSwap ? 0 : 2].Width.Value;

            if (deltaWidth != 0)
            {
                this.MainGrid.ColumnDefinitions[0].Width = new GridLength(newColumnWidth);
                this.MainGrid.ColumnDefinitions[2].Width = new GridLength(newColumnWidth);

                Size sz = this.GetWorkAreaSize();
                this.Width += deltaWidth * 2;
                this.DoubleColumnToolbar.IsMultiLine = this.IsMultiLine;

                // Example: Left 1700 and Width 200 growing by 92 put Left at 1608, with the right
                // edge still at 1900.
                if (this.isSwap)
                {
                    Left -= deltaWidth * 2;
                    // A right edge at or past the work area width pins the window flush right.
                    // Otherwise, if the point used for the right-dock test has fallen left of the
                    // screen middle, the window is placed relative to that middle.
                    if (Left + this.Width >= sz.Width)
                    {
                        Left = sz.Width - this.Width;
                    }
                    else if (Left + this.Width - this.MainGrid.ColumnDefinitions[2].Width.Value - Grip.Width / 2 < sz.Width / 2)                    
                    {
                        Left = sz.Width / 2 - this.MainGrid.ColumnDefinitions[0].Width.Value - (this.MainGrid.ColumnDefinitions[1].Width.Value-this.Grip.Width);
                    }
                }
                // A mode change that resizes the columns also shows a hidden toolbox.
                if (this.IsHide)
                {
                    this.IsHide = false;
                }
            }
        }

        #endregion
        #endregion

        #region event handler

        /// <summary>
        /// Finds the description by timeline name, detaches and forgets the animation, then writes
        /// ToValue as the local value and removes the animation so the property keeps that value
        /// without a clock. The callback runs last, so it can start the next animation in a chain.
        /// </summary>
        private void Animation_Completed(object sender, EventArgs e)
        {
            AnimationClock clock = sender as AnimationClock;
            var animateion = currentAnimations[clock.Timeline.Name];
            animateion.RunningAnimation.Completed -= Animation_Completed;
            animateion.RunningAnimation = null;
            currentAnimations.Remove(clock.Timeline.Name);

            animateion.Element.SetValue(animateion.Property, animateion.ToValue);
            ((IAnimatable)animateion.Element).BeginAnimation(animateion.Property, null);
            if (animateion.CallbackHandler != null)
            {
                animateion.CallbackHandler(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rounds the right corners when the grip is on the left, and the left corners otherwise.
        /// </summary>
        private void ToolGrip_Lefted(object sender, EventArgs e)
        {
            ToolbarBorder.CornerRadius = Grip.IsLeft ?
                        new CornerRadius(0, 5, 5, 0) : new CornerRadius(5, 0, 0, 5);
        }

        /// <summary>
        /// Starts the slide for a hide or show. Showing from the right runs two animations
        /// together: Left moves to the flush-right position and column 2 grows from 0 to the button
        /// width. Every other case first slides Left to the edge, 0 on the left or work width minus
        /// window width on the right, with AnimateColomnWidth as the completion callback.
        /// </summary>
        private void ToolGrip_Hided(object sender, EventArgs e)
        {
            // 关闭toolbox的子菜单
            if (Grip.IsHide)
            {
                this.CloseSubTool();
            }

            // 如果toolbox在右边, 而且正要由屏幕外回来
            if (isSwap && !IsHide)
            {
                FixWindowLeft(EventArgs.Empty);
                BuildAnimation(new AnimationDescription
                {
                    Element = MainGrid.ColumnDefinitions[2],
                    Speed = 0.8,
                    Property = AnimatableColumn.AnimatableColumnWidthProperty,
                    FromValue = 0,
                    ToValue = ButtonWidth,
                });
            }
            else // 如果toolbox在左边 或者 toolbox在右边正要藏到屏幕外去
            {
                double workWidth = GetWorkAreaSize().Width;
                // When Width is NaN or infinite, the measured ActualWidth is used instead.
                double offset = (double.IsNaN(this.Width) || double.IsInfinity(this.Width)) ? this.ActualWidth : this.Width;

                BuildAnimation(new AnimationDescription
                {
                    Element = this,
                    Speed = 0.8,
                    Property = LeftProperty,
                    CallbackHandler = AnimateColomnWidth,
                    FromValue = this.ToolboxPosition.X,
                    ToValue = isSwap ? workWidth - offset : 0
                });
            }
        }

        /// <summary>
        /// Second stage of the else branch in ToolGrip_Hided: the button column, 2 when docked
        /// right and 0 when docked left, shrinks to 0 when hiding or grows to the button width when
        /// showing. Docked right, Left is animated at the same time.
        /// </summary>
        private void AnimateColomnWidth(EventArgs e)
        {
            BuildAnimation(new AnimationDescription
            {
                Element = isSwap ?
                    MainGrid.ColumnDefinitions[2] : MainGrid.ColumnDefinitions[0],
                Speed = 0.8,
                Property = AnimatableColumn.AnimatableColumnWidthProperty,
                FromValue = Grip.IsHide ? ButtonWidth : 0,
                ToValue = Grip.IsHide ? 0 : ButtonWidth,
            });
            if (isSwap)
            {
                FixWindowLeft(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shown, Left goes to work width minus ActualWidth, flush right. Hidden, Left moves right
        /// by the button width: for example, 1500 with a width of 46 goes to 1546.
        /// </summary>
        private void FixWindowLeft(EventArgs e)
        {
            BuildAnimation(new AnimationDescription
            {
                Element = this,
                Speed = 0.8,
                Property = LeftProperty,
                FromValue = this.ToolboxPosition.X,
                ToValue = !Grip.IsHide ?
                    GetWorkAreaSize().Width - this.ActualWidth : this.ToolboxPosition.X + ButtonWidth
            });
        }
        /// <summary>
        /// Applies a grip drag: the proposed position is clamped so the grid stays in the work
        /// area, the dock side flips when the toolbox crosses the screen middle, Top always
        /// follows, and Left follows only while the toolbox is shown.
        /// </summary>
        private void ToolGrip_Move(object sender, MoveEventArgs e)
        {
            double offsetX = e.Offset.X;
            double offsetY = e.Offset.Y;
            Size workArea = GetWorkAreaSize();
            Point point = this.ToolboxPosition;
            point.X = GetRightNumber(0, workArea.Width, point.X + offsetX, MainGrid.ActualWidth);
            point.Y = GetRightNumber(0, workArea.Height, point.Y + offsetY,MainGrid.ActualHeight);

            // The gap between the grip's column and the grip is how far the window shifts when the
            // side flips, in opposite directions each way.
            double moveOffset = MainGrid.ColumnDefinitions[Grid.GetColumn(this.GripContainer)].ActualWidth - Grip.ActualWidth;
            double buttonWidth = MainGrid.ColumnDefinitions[Grid.GetColumn(this.ToolbarBorder)].ActualWidth;
            // 在左边时候更新
            if (point.X + buttonWidth + Grip.ActualWidth / 2 > workArea.Width / 2 && !isSwap)
            {
                // Flips right once the point just past the buttons plus half the grip passes the
                // middle. Example: with work width 1920, button column 46 and grip 10, any X above
                // 909 flips.
                isSwap = true;
                Swap(moveOffset);
                point.X -= moveOffset;
                Grip.IsLeft = false;

            }
            else if (point.X + this.ActualWidth - buttonWidth - Grip.ActualWidth / 2 < workArea.Width / 2 && isSwap)
            {
                // Flips back when the mirrored point, measured in from the window's right edge,
                // falls left of the middle.
                isSwap = false;
                Swap(-moveOffset);
                point.X += moveOffset;
                Grip.IsLeft = true;
            }
            this.Top = point.Y;
            if (IsHide)
            {
                // While hidden, the window does not follow the drag. Pulling more than
                // expendMoveRange away from the docked edge, rightward when docked left and
                // leftward when docked right, ends the grip move and shows the toolbox.
                bool isOver = isSwap ?
                    this.Left - point.X > expendMoveRange :
                    point.X - this.Left > expendMoveRange;
                //拖动超过100时展开工具条
                if (isOver)
                {
                    Grip.StopMove();
                    IsHide = false;
                }
            }
            else
            {
                this.Left = point.X;
            }
        }

        /// <summary>
        /// These relays replace the toolbar with this window as sender; only the ButtonDrag relay
        /// passes the original sender on.
        /// </summary>
        private void ToolbarContainer_Droped(object sender, DragEventArgs e)
        {
            this.OnDroped(this, e);
        }

        private void ToolbarContainer_Draging(object sender, DragEventArgs e)
        {
            this.OnDraging(this, e);
        }

        private void ToolbarContainer_DragLeaved(object sender, DragEventArgs e)
        {
            this.OnDragLeaved(this, e);
        }

        private void ToolbarContainer_RightClicked(object sender, EventArgs e)
        {
            this.OnDesign(this, EventArgs.Empty);
        }

        private void ButtonContainer_ButtonDraging(object sender, EventArgs e)
        {
            this.OnButtonDrag(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Undoes the subscription made in ShowContextMenu and clears the property.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (this.ContextMenu != null)
            {
                this.ContextMenu.Closed -= ContextMenu_Closed;
                this.ContextMenu = null;
            }
        }

        #endregion

        #region private class

        /// <summary>
        /// Holds what is needed to build, track and finish one animation. Speed is milliseconds per
        /// unit of change, and RunningAnimation is set by BuildAnimation and cleared on completion.
        /// </summary>
        class AnimationDescription
        {
            public DependencyObject Element { get; set; }

            public DependencyProperty Property { get; set; }

            public double FromValue { get; set; }

            public double ToValue { get; set; }
            //size/timeunit
            public double Speed { get; set; }

            /// <summary>
            /// Optional; invoked after the end value has been committed.
            /// </summary>
            public AnimationEndHandler CallbackHandler { get; set; }

            public AnimationTimeline RunningAnimation { get; set; }
        }
        #endregion
    }
}
