using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A sub-toolbar group and its tools, as configured.
    /// </summary>
    public class SubToolbarConfig
    {
        public string GroupID { get; set; }

        /// <summary>
        /// Tool IDs of the group, looked up in the tool service on load.
        /// </summary>
        public List<ToolReference> ToolReferences { get; set; }
    }
}
