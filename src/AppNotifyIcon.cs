/*
 * Wraps a Windows Forms NotifyIcon as a WPF element so the tray icon can be driven by WPF
 * properties, events and context menus. The constructor creates the icon and hooks its click and
 * mouse events. Each event is converted to WPF argument types and re-raised through thread-safe
 * custom events with this element as sender. Visible and Text are cached and copied to the
 * NotifyIcon only when they change. ShowContextMenu opens a WPF ContextMenu at the cursor. While
 * the menu is open, a Windows mouse hook closes it when a watched click lands outside the menu's
 * screen rectangle, and the hook and menu handlers are removed when the menu closes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using Vector = System.Windows.Vector;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 托盘图标。
    /// </summary>
    internal class AppNotifyIcon : FrameworkElement, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set to null by Dispose. The Visible and Text change handlers use it without a check, so
        /// those properties must not change after disposal.
        /// </summary>
        private NotifyIcon notifyIcon;
        private Visibility visible;
        private string text;
        /// <summary>
        /// Handle returned by SetWindowsHookEx while a context menu is open. Zero means no hook is
        /// installed, and both unhook paths reset it to zero.
        /// </summary>
        private int mouseHookHandle;
        /// <summary>
        /// Kept in a field so the delegate passed to native code stays reachable by the garbage
        /// collector for as long as the hook can call it.
        /// </summary>
        private Win32.HookProc hookProc;
        private bool disposed;
        #endregion Fields

        /// <summary>
        /// 创建新实例。
        /// </summary>
        public AppNotifyIcon()
        {
            // Matches the NotifyIcon's own hidden start, so the icon stays out of the tray until
            // Visible is set to Visibility.Visible.
            visible = Visibility.Hidden;
            text = string.Empty;

            IVersionService versionService = Env.GetService<IVersionService>();

            notifyIcon = new NotifyIcon();
            // The icon comes from the version service under the key Window_Icon, and Dispose later
            // disposes this Icon object along with the NotifyIcon.
            notifyIcon.Icon = versionService.Get<System.Drawing.Icon>("Window_Icon");
            // Each NotifyIcon event goes to a handler that re-raises it from this element, so
            // subscribers see this object as sender rather than the NotifyIcon.
            notifyIcon.Click += new EventHandler(this.NotifyIcon_Click);
            notifyIcon.DoubleClick += new EventHandler(this.NotifyIcon_DoubleClick);
            notifyIcon.MouseDown += new MouseEventHandler(this.NotifyIcon_MouseDown);
            notifyIcon.MouseUp += new MouseEventHandler(this.NotifyIcon_MouseUp);

            hookProc = new Win32.HookProc(OnMouseEventProc);
        }

        #region Properties
        /// <summary>
        /// 获取或设置托盘图标是否显示。
        /// </summary>
        public Visibility Visible
        {
            get
            {
                return visible;
            }
            set
            {
                // Acting only on change means setting Visibility.Hidden on a new instance does
                // nothing, because that is already the cached value.
                if (visible != value)
                {
                    visible = value;
                    OnVisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 获取或设置托盘图标的显示文本。
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Uses string value equality, so assigning an equal string leaves the NotifyIcon
                // untouched.
                if (text != value)
                {
                    text = value;
                    OnTextChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// 显示上下文菜单。
        /// </summary>
        /// <param name="menu">要显示的菜单。</param>
        public void ShowContextMenu(ContextMenu menu)
        {
            // A null menu is ignored: nothing is shown and no handlers are attached.
            if (menu != null)
            {
                // The hook procedure and the Closed handler find the open menu through this
                // element's ContextMenu property.
                this.ContextMenu = menu;
                ContextMenuService.SetPlacement(menu, System.Windows.Controls.Primitives.PlacementMode.MousePoint);
                // Opened installs the mouse hook. Closed removes it and detaches both handlers, so
                // the same menu can be passed in again later without duplicate subscriptions.
                menu.Opened += this.Contextmenu_Opened;
                menu.Closed += this.Contextmenu_Closed;
                // Opening happens at the current cursor position because of the MousePoint
                // placement set above.
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// 释放资源。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only the disposing path releases the icon, and the Icon object is disposed
                // before the NotifyIcon that shows it.
                if (disposing && this.notifyIcon != null)
                {
                    notifyIcon.Icon.Dispose();
                    notifyIcon.Dispose();
                    notifyIcon = null;
                }

                // The flag makes repeated Dispose calls do nothing.
                disposed = true;
            }
        }

        /// <summary>
        /// Converts the menu's local corners (0,0) and (ActualWidth, ActualHeight) to screen
        /// coordinates so they can be compared with hook coordinates. Example: a 200 by 100 menu
        /// whose top-left is at screen (500, 300) gives Rect(500, 300, 200, 100). A null menu
        /// yields Rect.Empty, which contains no point.
        /// </summary>
        private static Rect GetContextMenuRect(ContextMenu menu)
        {
            Rect rect = Rect.Empty;
            if (menu != null)
            {
                Point topLeft = menu.PointToScreen(new Point(0, 0));
                Point bottomRight = menu.PointToScreen(new Point(menu.ActualWidth, menu.ActualHeight));
                rect = new Rect(topLeft, bottomRight);
            }
            return rect;
        }

        private static Point GetHitPoint(IntPtr structPointer)
        {
            // Copies the native structure behind the hook's data pointer into a managed value and
            // keeps only its X and Y screen coordinates.
            Win32.MouseLLHook hookInfo = (Win32.MouseLLHook)Marshal.PtrToStructure(structPointer, typeof(Win32.MouseLLHook));
            return new Point(hookInfo.X, hookInfo.Y);
        }
        #endregion Methods

        #region Events

        private EventHandler click;

        /// <summary>
        /// 托盘图标单击事件回调
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                // Lock-free add: read the current delegate, try to swap in the combined one, and
                // retry if another thread replaced the field in between. CompareExchange returns
                // the value it found, which equals assumed only when the swap succeeded.
                EventHandler handler = this.click;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.click, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                // Same retry loop with the handler removed. Removing a handler that was never
                // added leaves the field unchanged.
                EventHandler handler = this.click;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.click, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }

        private EventHandler doubleClick;

        /// <summary>
        /// 托盘图标双击事件回调
        /// </summary>
        public event EventHandler DoubleClick
        {
            add
            {
                // Same compare-and-swap pattern as Click.
                EventHandler handler = this.doubleClick;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.doubleClick, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler handler = this.doubleClick;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.doubleClick, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }

        private EventHandler<MouseButtonEventArgs> mouseDown;

        /// <summary>
        /// 鼠标按键按下事件回调
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> IconMouseDown
        {
            add
            {
                // Same compare-and-swap pattern as Click.
                EventHandler<MouseButtonEventArgs> handler = this.mouseDown;
                EventHandler<MouseButtonEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mouseDown, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler<MouseButtonEventArgs> handler = this.mouseDown;
                EventHandler<MouseButtonEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mouseDown, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }

        private EventHandler<MouseButtonEventArgs> mouseUp;

        /// <summary>
        /// 鼠标按键释放事件回调
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> IconMouseUp
        {
            add
            {
                EventHandler<MouseButtonEventArgs> handler = this.mouseUp;
                EventHandler<MouseButtonEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mouseUp, assumed + value, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                EventHandler<MouseButtonEventArgs> handler = this.mouseUp;
                EventHandler<MouseButtonEventArgs> assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mouseUp, assumed - value, assumed);
                }
                while (handler != assumed);
            }
        }
        #endregion Events

        #region Event Handlers
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // Only Visibility.Visible shows the tray icon; Hidden and Collapsed both hide it.
            if (this.Visible == Visibility.Visible)
            {
                this.notifyIcon.Visible = true;
            }
            else
            {
                this.notifyIcon.Visible = false;
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            this.notifyIcon.Text = Text;
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The field is null when no handler is attached, in which case raising is skipped.
            if (this.click != null)
            {
                this.click(sender, e);
            }
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (this.doubleClick != null)
            {
                this.doubleClick(sender, e);
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.mouseDown != null)
            {
                this.mouseDown(sender, e);
            }
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.mouseUp != null)
            {
                this.mouseUp(sender, e);
            }
        }
        #endregion Event Handlers

        #region NotifyIcon Event Handlers
        private void NotifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            // Maps the Windows Forms button to a WPF MouseButton: Left stays Left, and every other
            // button, including Middle, becomes Right. The timestamp is 0 and the device is WPF's
            // primary mouse.
            MouseButtonEventArgs args = new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 0, e.Button == MouseButtons.Left ? MouseButton.Left : MouseButton.Right);
            OnMouseDown(this, args);
        }

        private void NotifyIcon_MouseUp(object sender, MouseEventArgs e)
        {
            // Same button mapping as NotifyIcon_MouseDown.
            MouseButtonEventArgs args = new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 0, e.Button == MouseButtons.Left ? MouseButton.Left : MouseButton.Right);
            OnMouseUp(this, args);
        }

        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Discards the NotifyIcon's arguments and passes EventArgs.Empty.
            OnDoubleClick(this, EventArgs.Empty);
        }

        private void NotifyIcon_Click(object sender, EventArgs e)
        {
            OnClick(this, EventArgs.Empty);
        }
        #endregion NotifyIcon Event Handlers

        #region ContextMenu Event Handlers
        private void Contextmenu_Opened(object sender, RoutedEventArgs e)
        {
            // Installs a hook of type 14 for thread id 0, using the module handle of the process's
            // main module. The Process and ProcessModule objects are disposed once the handle is
            // obtained.
            using (Process current = Process.GetCurrentProcess())
            using (ProcessModule curMobule = current.MainModule)
            {
                mouseHookHandle = Win32.SetWindowsHookEx(14, hookProc, Win32.GetModuleHandle(curMobule.ModuleName), 0);
            }
        }

        private void Contextmenu_Closed(object sender, RoutedEventArgs e)
        {
            // Skips unhooking when the hook procedure has already removed the hook and zeroed the
            // handle.
            if (this.mouseHookHandle != 0)
            {
                Win32.UnhookWindowsHookEx(this.mouseHookHandle);
                this.mouseHookHandle = 0;
            }

            if (this.ContextMenu != null)
            {
                // Detaching both handlers and clearing ContextMenu ends this showing. After that,
                // the hook procedure passes every event straight through.
                this.ContextMenu.Closed -= this.Contextmenu_Closed;
                this.ContextMenu.Opened -= this.Contextmenu_Opened;
                this.ContextMenu = null;
            }
        }

        /// <summary>
        /// Runs for each event the hook reports while installed. When a menu is open and the button
        /// value is 514 or 516, it compares the event's screen point with the menu's screen
        /// rectangle and, if the point is outside, closes the menu and removes the hook. Example:
        /// with the menu at Rect(500, 300, 200, 100), a point at (450, 320) is outside and closes
        /// it, while (550, 320) is inside and is left alone.
        /// </summary>
        private int OnMouseEventProc(int code, int button, IntPtr dataPointer)
        {
            if (this.ContextMenu != null)
            {
                if (button == 514 || button == 516)
                {
                    Rect contextMenuRect = GetContextMenuRect(this.ContextMenu);
                    Point hitPoint = GetHitPoint(dataPointer);

                    if (!contextMenuRect.Contains(hitPoint))
                    {
                        // Closing the menu leads to Contextmenu_Closed, which also unhooks and
                        // zeroes the handle. Whichever runs first does the removal, and the other
                        // then sees zero.
                        this.ContextMenu.IsOpen = false;

                        if (this.mouseHookHandle != 0)
                        {
                            Win32.UnhookWindowsHookEx(this.mouseHookHandle);
                            this.mouseHookHandle = 0;
                        }
                    }
                }
            }
            // Returns the next hook's result instead of its own, so this hook does not swallow the
            // click.
            return Win32.CallNextHookEx(mouseHookHandle, code, button, dataPointer);
        }
        #endregion ContextMenu Event Handlers
    }
}
