/*
 * Settings record for the toolbox window's position, alignment, hidden and multi-line state, wrap
 * index and tool order.
 */
namespace BelraRio.Toolbox
{
    using BelraRio.Framework;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Xml.Serialization;

    [Serializable, XmlInclude(typeof(ToolReference))]
    public class ToolboxConfig
    {
        public ToolboxConfig()
        {
        }

        /// <summary>
        /// A fraction of screen width; for right alignment it measures the gap from the right edge.
        /// </summary>
        public double Left { get; set; }

        public double Top { get; set; }

        public bool IsHide { get; set; }

        public HorizontalAlignment Alignment { get; set; }

        public bool IsMultiLine { get; set; }

        public int MultiIndex { get; set; }

        [XmlArray("Tools")]
        public List<ToolReference> Tools { get; set; }
    }
}
