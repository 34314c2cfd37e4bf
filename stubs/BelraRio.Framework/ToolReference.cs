// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// A config's reference to a tool by id, with its nested tools.
    /// </summary>
    public class ToolReference
    {
        public ToolReference()
        {
            this.SubToolReferences = new List<ToolReference>();
        }

        public string ID { get; set; }

        public List<ToolReference> SubToolReferences { get; private set; }
    }
}
