/*
 * A window docked to the left or right edge of the primary screen and centred vertically. Setting
 * Alignment moves it and mirrors the grip, and the hide button raises Clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// Interaction logic for SwapControl.xaml
    /// </summary>
    public partial class SwapControl : Window
    {
        public SwapControl()
        {
            InitializeComponent();
        }

        private HorizontalAlignment alignment;
        public HorizontalAlignment Alignment
        {
            get { return alignment; }
            // The setter repositions the window on every assignment, even when the value is
            // unchanged.
            set
            {
                alignment = value;
                OnAlignmentChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler Clicked;

        private void OnAlignmentChanged(object sender, EventArgs e)
        {
            // Only Left docks to x = 0; any other alignment docks to the right edge. Width and
            // Height must be set, otherwise they are NaN. For example, a 1080-pixel-high screen
            // and a 200-pixel window give a Top of 440.
            Left = Alignment == HorizontalAlignment.Left ? 0 : SystemParameters.PrimaryScreenWidth - this.Width;
            Top = SystemParameters.PrimaryScreenHeight / 2d - this.Height / 2d;
            int dir = Alignment == HorizontalAlignment.Left ? 1 : -1;//初始为靠左
            // A scale of -1 mirrors the grip horizontally when the window sits on the right edge.
            GripBorder.RenderTransform = new ScaleTransform(dir, 1);
        }

        private void OnClicked(object sender, EventArgs e)
        {
            if (Clicked != null)
            {
                Clicked(sender, e);
            }
        }

        private void HideButton_Click(object sender, RoutedEventArgs e)
        {
            OnClicked(this,EventArgs.Empty);
        }
    }
}
