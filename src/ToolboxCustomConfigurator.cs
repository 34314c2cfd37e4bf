/*
 * Profile configurator named ToolboxCustom that reads an XML file into a ToolboxCustomConfig,
 * turning each Tool element under the root's Tools and HoldTools children into a ToolReference
 * through ConfiguratorHelper.
 */
using System.IO;
using System.Xml;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddInAttribute]
    internal class ToolboxCustomConfigurator: ProfileConfigurator
    {

        public override string Name
        {
            get { return "ToolboxCustom"; }
        }

        protected override string ConfigName
        {
            get { return "ToolboxCustom"; }
        }

        protected override object LoadConfig(string path)
        {
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                // With XmlResolver set to null, the document does not resolve external DTDs or
                // entities while it loads.
                doc.XmlResolver = null;
                doc.Load(path);

                ToolboxCustomConfig config = new ToolboxCustomConfig();

                // A missing Tools section is replaced by an empty detached element, so the loop
                // adds nothing; HoldTools is handled the same way below.
                XmlNode root = doc.DocumentElement.SelectSingleNode("Tools") ?? doc.CreateElement("Tools");
                foreach (XmlElement toolElem in root.SelectNodes("Tool"))
                {
                    ToolReference reference = ConfiguratorHelper.LoadToolReference(toolElem);
                    // References that ConfiguratorHelper returns as null are skipped rather than
                    // added.
                    if (reference != null) config.Tools.Add(reference);
                }

                XmlNode holdtoolNode = doc.DocumentElement.SelectSingleNode("HoldTools") ?? doc.CreateElement("HoldTools");
                foreach (XmlElement toolElem in holdtoolNode.SelectNodes("Tool"))
                {
                    ToolReference reference = ConfiguratorHelper.LoadToolReference(toolElem);
                    if (reference != null) config.HoldTools.Add(reference);
                }

                return config;
            }

            // A missing file yields null rather than an empty config.
            return null;
        }

        protected override void SaveConfig(object config)
        {
        }
    }
}
