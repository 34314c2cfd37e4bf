// Stands in for the BelraRio host program.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BelraRio.Framework
{
    /// <summary>
    /// Reads the host's "ContextMenu" config: ContextMenu elements (Key) holding Tool references.
    /// </summary>
    [AddIn]
    public class AppContextMenuConfigurator : ProfileConfigurator
    {
        public override string Name
        {
            get { return "ContextMenu"; }
        }

        protected override string ConfigName
        {
            get { return "ContextMenu"; }
        }

        protected override object LoadConfig(string path)
        {
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                List<ContextMenuConfig> menus = new List<ContextMenuConfig>();
                foreach (XmlElement menuElem in doc.DocumentElement.SelectNodes("ContextMenu"))
                {
                    ContextMenuConfig menu = new ContextMenuConfig();
                    menu.Key = menuElem.GetAttribute("Key");
                    foreach (XmlElement toolElem in menuElem.SelectNodes("Tool"))
                    {
                        ToolReference reference = ConfiguratorHelper.LoadToolReference(toolElem);
                        if (reference != null) menu.ToolReferences.Add(reference);
                    }
                    menus.Add(menu);
                }

                AppContextMenuConfig config = new AppContextMenuConfig();
                config.ContextMenuConfigs = menus;
                return config;
            }

            return null;
        }

        protected override void SaveConfig(object config)
        {
        }
    }
}
