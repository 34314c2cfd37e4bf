/*
 * A WPF ToolBar whose Add skips elements that already stand in a toolbar. While IsDesigning is
 * set, it turns mouse input on its buttons into design gestures. A left press on a button raises
 * ButtonDoubleClicked on the second click; otherwise it remembers the button and the press point.
 * A later move past the system drag distance then raises ButtonDraging once, with the button as
 * sender. Marking the press handled keeps the button from firing its own click during design.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A column of toolbar buttons. While designing, its buttons are dragged and double-clicked instead of clicked.
    /// </summary>
    public class ToolbarButtonContainer : ToolBar
    {
        #region private member

        /// <summary>
        /// The button pressed while designing, or null. It is cleared on each press, on release,
        /// and once a drag has been reported.
        /// </summary>
        private UIElement dragButton;
        private Point dragStart;

        #endregion

        static ToolbarButtonContainer()
        {
            // Points the default style key at this type, so the style for it in
            // Themes/Generic.xaml applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarButtonContainer), new FrameworkPropertyMetadata(typeof(ToolbarButtonContainer)));
        }

        #region public property

        public bool IsDesigning { get; set; }

        #endregion

        #region public event

        public event EventHandler ButtonDraging;

        public event EventHandler ButtonDoubleClicked;

        #endregion

        #region public method

        public void Add(object item)
        {
            // An element whose Parent is already a ToolBar, this one included, is skipped without
            // error.
            if (!IsInToolbar(item))
            {
                this.Items.Add(item);
            }
        }

        public void Add(object item, int index)
        {
            if (!IsInToolbar(item))
            {
                this.Items.Insert(index, item);
            }
        }

        public void Remove(object item)
        {
            this.Items.Remove(item);
        }

        public bool Contains(object item)
        {
            return this.Items.Contains(item);
        }

        public void Clear()
        {
            this.Items.Clear();
        }

        #endregion

        #region protected method

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            this.dragButton = null;
            if (this.IsDesigning)
            {
                // ContainerFromElement maps whatever was hit inside a button, such as its text, to
                // the item container. A press on empty space gives null and is left alone.
                UIElement button = this.ContainerFromElement((DependencyObject)e.OriginalSource) as UIElement;
                if (button != null)
                {
                    if (e.ClickCount == 2)
                    {
                        this.OnButtonDoubleClicked(button, EventArgs.Empty);
                    }
                    else
                    {
                        this.dragButton = button;
                        this.dragStart = e.GetPosition(this);
                    }
                    // a button being designed is not clicked
                    e.Handled = true;
                }
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (this.dragButton != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // Example: if the system minimum is 4, a press at (10,10) and a move to (10,15)
                // give an offset Y of 5, which is above it, so the drag is reported. A move to
                // (12,13) would not be reported.
                Vector offset = e.GetPosition(this) - this.dragStart;
                if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    UIElement button = this.dragButton;
                    // Cleared before raising the event, so one press yields only one ButtonDraging
                    // even if the handler starts a drag loop and more moves arrive.
                    this.dragButton = null;
                    this.OnButtonDraging(button, EventArgs.Empty);
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            this.dragButton = null;
        }

        #endregion

        #region private method

        // An element that already stands in a toolbar stays where it is.
        private static bool IsInToolbar(object item)
        {
            FrameworkElement element = item as FrameworkElement;
            return element != null && element.Parent is ToolBar;
        }

        private void OnButtonDraging(object sender, EventArgs e)
        {
            if (this.ButtonDraging != null)
            {
                this.ButtonDraging(sender, e);
            }
        }

        private void OnButtonDoubleClicked(object sender, EventArgs e)
        {
            if (this.ButtonDoubleClicked != null)
            {
                this.ButtonDoubleClicked(sender, e);
            }
        }

        #endregion
    }
}
