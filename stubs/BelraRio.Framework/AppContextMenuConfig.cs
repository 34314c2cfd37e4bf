// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's "ContextMenu" config: the tools of each named menu.
    /// </summary>
    public class AppContextMenuConfig
    {
        public AppContextMenuConfig()
        {
            this.ContextMenuConfigs = new List<ContextMenuConfig>();
        }

        public IEnumerable<ContextMenuConfig> ContextMenuConfigs { get; set; }
    }

    /// <summary>
    /// The tools of one context menu.
    /// </summary>
    public class ContextMenuConfig
    {
        public ContextMenuConfig()
        {
            this.ToolReferences = new List<ToolReference>();
        }

        public string Key { get; set; }

        public List<ToolReference> ToolReferences { get; private set; }
    }
}
