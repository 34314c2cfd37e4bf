/*
 * A templated drag-and-toggle handle for the toolbox. OnInitialized applies the template and wires
 * its HideButton and MovePanel parts: the button flips IsHide, and a left press on the panel
 * captures the mouse and records the start point relative to Refrence. Each later move with the
 * button held raises Move with the offset from that start point. This continues until release or
 * StopMove frees the capture. Setting IsLeft or IsHide through their CLR setters raises Lefted or
 * Hided.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 工具箱手柄类。
    /// </summary>
    public class ToolboxGrip : System.Windows.Controls.Control
    {
        #region Fields
        private Border gripBorder;
        private Button hideButton;
        private Panel movePanel;

        /// <summary>
        /// 拖动开始位置
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// 停靠位置是否是左侧的依赖属性。
        /// </summary>
        public static DependencyProperty IsLeftProperty = DependencyProperty.Register("IsLeft", typeof(bool), typeof(ToolboxGrip), new PropertyMetadata(false));

        /// <summary>
        /// 是否隐藏手柄的依赖属性。
        /// </summary>
        public static DependencyProperty IsHideProperty = DependencyProperty.Register("IsHide", typeof(bool), typeof(ToolboxGrip), new PropertyMetadata(false));
        #endregion Fields

        static ToolboxGrip()
        {
            // Points the default style key at this type, so WPF looks up the theme style that
            // supplies the template with the named parts OnInitialized needs.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolboxGrip), new FrameworkPropertyMetadata(typeof(ToolboxGrip)));
        }

        public ToolboxGrip()
        {
        }

        #region Properties
        /// <summary>
        /// 获取或设置一个值，该值指示工具箱是否停靠在左侧。
        /// </summary>
        public bool IsLeft
        {
            get
            {
                return (bool)this.GetValue(IsLeftProperty);
            }
            // Raises Lefted on every assignment through this setter, even when the value is
            // unchanged. XAML and bindings set the dependency property directly and bypass this
            // wrapper, so they do not raise the event.
            set
            {
                this.SetValue(IsLeftProperty, value);
                this.OnLefted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 获取或设置工具箱是否隐藏收缩。
        /// </summary>
        public bool IsHide
        {
            get
            {
                return (bool)this.GetValue(IsHideProperty);
            }
            // As with IsLeft, Hided fires on every call of this setter but not when the value is
            // set through bindings or SetValue.
            set
            {
                this.SetValue(IsHideProperty, value);
                this.OnHide(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 获取或设置手柄拖动的参考位置。
        /// </summary>
        public IInputElement Refrence
        {
            // Coordinate space for both the press point and later move points.
            get;
            set;
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// 停止移动
        /// </summary>
        public void StopMove()
        {
            // Ends any drag, since MouseMove raises Move only while the panel holds capture.
            this.movePanel.ReleaseMouseCapture();
        }

        /// <summary>
        /// 手柄偏移
        /// </summary>
        public void Swap(double offset)
        {
            // Shifts the recorded start point horizontally, so later offsets are measured from the
            // moved origin. Example: a start X of 10 becomes 60 after Swap(50), and a cursor at X
            // 70 then yields an offset X of 10 instead of 60.
            startPoint.X += offset;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The template is applied here so its named parts exist before FindName. It must
            // contain a Border named GripBorder, a Button named HideButton and a Panel named
            // MovePanel, or the casts or member accesses below fail.
            this.ApplyTemplate();

            this.gripBorder = (Border)this.Template.FindName("GripBorder", this);
            this.hideButton = (Button)this.Template.FindName("HideButton", this);
            this.hideButton.ToolTip = SR.Get("Text.Switch");
            this.hideButton.Click += this.HideButton_Click;
            this.movePanel = (Panel)this.Template.FindName("MovePanel", this);
            this.movePanel.ToolTip = SR.Get("Text.Move");
            // Preview events tunnel to the panel before its children, so the grip sees the press
            // and release even when a child handles them.
            this.movePanel.PreviewMouseLeftButtonDown += this.MovePanel_MouseLeftButtonDown;
            this.movePanel.MouseMove += this.MovePanel_MouseMove;
            this.movePanel.PreviewMouseLeftButtonUp += this.MovePanel_MouseLeftButtonUp;
        }
        #endregion Methods

        #region Events

        private EventHandler lefted;

        /// <summary>
        /// 手柄停靠位置边改变事件回调
        /// </summary>
        public event EventHandler Lefted
        {
            // Same lock-free compare-and-swap subscription as the other events in this class.
            add
            {
                EventHandler handler = this.lefted;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.lefted, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler handler = this.lefted;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.lefted, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }

        private EventHandler hided;

        /// <summary>
        /// 工具箱隐藏事件回调
        /// </summary>
        public event EventHandler Hided
        {
            add
            {
                EventHandler handler = this.hided;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.hided, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler handler = this.hided;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.hided, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }

        private EventHandler<MoveEventArgs> move;

        /// <summary>
        /// 手柄移动事件回调
        /// </summary>
        public event EventHandler<MoveEventArgs> Move
        {
            add
            {
                EventHandler<MoveEventArgs> handler = this.move;
                EventHandler<MoveEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.move, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler<MoveEventArgs> handler = this.move;
                EventHandler<MoveEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.move, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }
        #endregion Events

        #region Event Handlers
        private void HideButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggling goes through the IsHide setter, so each click raises Hided.
            this.IsHide = !this.IsHide;
        }

        private void MovePanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the press point in Refrence's coordinates and captures the mouse, so move
            // and release events keep reaching the panel after the cursor leaves it.
            this.startPoint = e.GetPosition(this.Refrence);
            this.movePanel.CaptureMouse();
        }

        private void MovePanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Move is raised only while the left button is down and the panel holds capture, so
            // plain hovering does nothing.
            if (e.LeftButton == MouseButtonState.Pressed && this.movePanel.IsMouseCaptured)
            {
                Point currentPoint = e.GetPosition(this.Refrence);
                // The offset is the total displacement from the press point, not the change since
                // the previous move. Example: a press at (100, 40) with the cursor now at (130,
                // 35) gives (30, -5).
                Vector offset = Point.Subtract(currentPoint, this.startPoint);
                OnMove(this, new MoveEventArgs(offset));
            }
        }

        private void MovePanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.movePanel.ReleaseMouseCapture();
        }
        #endregion Event Handlers

        #region Private Method
        private void OnLefted(object sender, EventArgs e)
        {
            if (this.lefted != null)
            {
                this.lefted(sender, e);
            }
        }

        private void OnHide(object sender, EventArgs e)
        {
            if (this.hided != null)
            {
                this.hided(sender, e);
            }
        }

        private void OnMove(object sender, MoveEventArgs e)
        {
            if (this.move != null)
            {
                // Always passes this as sender, whatever sender argument was given.
                this.move(this, e);
            }
        }
        #endregion Private Method
    }
}
