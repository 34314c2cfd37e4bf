/*
 * Serializable holder for the Tools and HoldTools lists of ToolReference that
 * ToolboxCustomConfigurator fills; the constructor starts both lists empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [Serializable]
    [XmlInclude(typeof(ToolReference))]
    public class ToolboxCustomConfig
    {
        public ToolboxCustomConfig()
        {
            this.Tools = new List<ToolReference>();
            this.HoldTools = new List<ToolReference>();
        }

        [XmlArray("Tools")]
        public List<ToolReference> Tools { get; set; }

        public List<ToolReference> HoldTools { get; set; }
    }
}
