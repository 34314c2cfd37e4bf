// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// A tool that holds other tools (a sub-menu).
    /// </summary>
    public class ToolContainer : Tool
    {
        public ToolContainer()
        {
            this.Tools = new List<Tool>();
        }

        public IList<Tool> Tools { get; private set; }
    }
}
