/*
 * Loads a toolbox sub-toolbar profile from an XML file into a ToolboxSubToolConfig. Each Tool
 * element directly under the root becomes one SubToolbarConfig named by its GroupID attribute.
 * Each Tool element nested inside that becomes a tool reference through
 * ConfiguratorHelper.LoadToolReference.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn()]
    class ToolboxSubToolConfigurator : ProfileConfigurator
    {
        #region Implementation of IConfigurator
        public override string Name
        {
            get { return "ToolboxSubTool"; }
        }

        protected override string ConfigName
        {
            get { return "ToolboxSubTool"; }
        }
        #endregion

        #region IProfileConfig Members

        /// <summary>
        /// If the file does not exist this returns null instead of throwing. Otherwise it builds
        /// one SubToolbarConfig per top-level Tool element, in document order.
        /// </summary>
        protected override object LoadConfig(string path)
        {
            if (System.IO.File.Exists(path))
            {
                var doc = new XmlDocument();
                doc.Load(path);
                var scfg = new ToolboxSubToolConfig();
                // Only root children named Tool are read here; Tool elements one level deeper are
                // read by ParseTool as references.
                var nodes = doc.DocumentElement.SelectNodes("Tool");
                foreach (XmlElement node in nodes)
                {
                    scfg.Tools.Add(ParseTool(node));
                }
                return scfg;
            }
            return null;
        }

        protected override void SaveConfig(object config)
        {
        }

        #endregion

        #region private helper
        /// <summary>
        /// GroupID is an empty string when the attribute is absent, since XmlElement.GetAttribute
        /// returns empty rather than null. Nested Tool elements for which LoadToolReference returns
        /// null are dropped.
        /// </summary>
        private static SubToolbarConfig ParseTool(XmlElement node)
        {
            SubToolbarConfig scfg = new SubToolbarConfig();
            scfg.GroupID = node.GetAttribute("GroupID");

            scfg.ToolReferences = new System.Collections.Generic.List<ToolReference>();
            var nodes = node.SelectNodes("Tool");
            foreach (XmlElement child in nodes)
            {
                var tref = ConfiguratorHelper.LoadToolReference(child);
                if (tref != null)
                    scfg.ToolReferences.Add(tref);
            }
            return scfg;
        }
        #endregion

    }

    [Serializable()]
    [XmlInclude(typeof(SubToolbarConfig))]
    public class ToolboxSubToolConfig
    {
        /// <summary>
        /// Creating the list in the constructor means Tools is never null right after construction,
        /// so LoadConfig can add to it directly.
        /// </summary>
        public ToolboxSubToolConfig()
        {
            Tools = new System.Collections.Generic.List<SubToolbarConfig>();
        }

        #region Deserialization
        [XmlArray("Tools")]
        public System.Collections.Generic.List<SubToolbarConfig> Tools { get; set; }
        #endregion
    }
    
}
