using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The tool chosen in the customise window.
    /// </summary>
    public class CustomToolArgs : EventArgs
    {
        /// <summary>
        /// ID of the tool whose icon was double-clicked in the customise window.
        /// </summary>
        public string ToolId { get; set; }
    }
}
