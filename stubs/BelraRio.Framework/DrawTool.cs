// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// A drawing tool of the host (pen, shape ...).
    /// </summary>
    public class DrawTool
    {
        public string ID { get; set; }

        public object Element { get; set; }
    }

    /// <summary>
    /// A group of drawing tools.
    /// </summary>
    public class DrawToolGroup
    {
        public DrawToolGroup()
        {
            this.Tools = new List<DrawTool>();
        }

        public string ID { get; set; }

        public IList<DrawTool> Tools { get; set; }
    }
}
