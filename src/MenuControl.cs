using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// An item of a toolbox context menu.
    /// </summary>
    public class MenuControl : MenuItem
    {
        /// <summary>
        /// Write-only; sets the header the menu item shows.
        /// </summary>
        public string Text
        {
            set { this.Header = value; }
        }
    }
}
