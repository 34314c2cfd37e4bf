using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The tool of a clicked button or menu item.
    /// </summary>
    public class ToolEventArgs : EventArgs
    {
        /// <summary>
        /// The tool of the clicked button or item, passed on as given.
        /// </summary>
        public ToolEventArgs(Tool tool)
        {
            this.Tool = tool;
        }

        public Tool Tool { get; private set; }
    }
}
