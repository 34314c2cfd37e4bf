using System;
using System.Windows;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A button of the toolbar or of a sub-toolbar.
    /// </summary>
    public interface IToolbarButton
    {
        UIElement Control { get; }

        /// <summary>
        /// Write-only: the owner pushes the state into the button.
        /// </summary>
        bool Enabled { set; }

        bool Checked { set; }

        event EventHandler Fired;
    }
}
