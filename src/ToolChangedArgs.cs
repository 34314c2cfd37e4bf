using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A change of the toolbar's tools; a ToolChanging handler may refuse it through IsLegal.
    /// </summary>
    public class ToolChangedArgs : EventArgs
    {
        public ToolChangedArgs(string toolId, ToolChangeType type, int startChangeIndex)
        {
            this.ToolId = toolId;
            this.Type = type;
            this.StartChangeIndex = startChangeIndex;
            // A change is legal until a ToolChanging handler sets this to false.
            this.IsLegal = true;
        }

        public string ToolId { get; private set; }

        public ToolChangeType Type { get; private set; }

        /// <summary>
        /// Index in the toolbar where the change begins.
        /// </summary>
        public int StartChangeIndex { get; private set; }

        public bool IsLegal { get; set; }
    }
}
