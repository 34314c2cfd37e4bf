/*
 * Implements the toolbar button as a WPF Button that shows the tool's text in a fixed square. The
 * IToolbarButton members map onto the button itself: Control returns the button, Enabled sets
 * IsEnabled, and Checked swaps in the system highlight brushes. Every click raises Fired after the
 * base click handling has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A button of the toolbar or of a sub-toolbar, as wide as the toolbar column.
    /// </summary>
    public class ToolbarButton : Button, IToolbarButton
    {
        /// <summary>
        /// Used for both width and height, in device-independent units.
        /// </summary>
        private const double ButtonSize = 46;

        public ToolbarButton(Tool tool)
        {
            this.Content = tool.Text;
            this.Width = ButtonSize;
            this.Height = ButtonSize;
        }

        #region IToolbarButton

        public UIElement Control
        {
            get { return this; }
        }

        public bool Enabled
        {
            set { this.IsEnabled = value; }
        }

        public bool Checked
        {
            set
            {
                if (value)
                {
                    this.Background = SystemColors.HighlightBrush;
                    this.Foreground = SystemColors.HighlightTextBrush;
                }
                else
                {
                    // ClearValue is used rather than assigning brushes, so the colours from the
                    // style or theme return once the button is unchecked.
                    this.ClearValue(BackgroundProperty);
                    this.ClearValue(ForegroundProperty);
                }
            }
        }

        public event EventHandler Fired;

        #endregion

        protected override void OnClick()
        {
            base.OnClick();
            this.OnFired(this, EventArgs.Empty);
        }

        private void OnFired(object sender, EventArgs e)
        {
            if (this.Fired != null)
            {
                this.Fired(sender, e);
            }
        }
    }
}
