/*
 * Reads and writes the toolbox settings as an XML file. LoadConfig turns the root element's
 * attributes and its Tool children into a ToolboxConfig, and SaveConfig writes the same attributes
 * and tools back. Name and ConfigName both return "Toolbox", the same key the synchronizer passes
 * to the profile service.
 */
namespace BelraRio.Toolbox
{
    using BelraRio;
    using BelraRio.Framework;
    using System;
    using System.IO;
    using System.Windows;
    using System.Xml;

    [AddIn]
    internal class ToolboxConfigurator : ProfileConfigurator
    {
        public override string Name
        {
            get
            {
                return "Toolbox";
            }
        }

        protected override string ConfigName
        {
            get
            {
                return "Toolbox";
            }
        }

        /// <summary>
        /// Returns null when the file does not exist. XmlResolver is cleared so that no external
        /// DTD or entity is fetched during Load.
        /// </summary>
        protected override object LoadConfig(string path)
        {
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                ToolboxConfig config = new ToolboxConfig();
                // A missing Alignment, or one outside the four names, leaves the enum default,
                // HorizontalAlignment.Left.
                string attribute = doc.DocumentElement.GetAttribute("Alignment");
                if (attribute != null)
                {
                    switch (attribute)
                    {
                        case "Center":
                            config.Alignment = HorizontalAlignment.Center;
                            break;

                        case "Left":
                            config.Alignment = HorizontalAlignment.Left;
                            break;

                        case "Right":
                            config.Alignment = HorizontalAlignment.Right;
                            break;

                        case "Stretch":
                            config.Alignment = HorizontalAlignment.Stretch;
                            break;
                    }
                }
                // IsHide, Left and Top go through Convert, which throws on text it cannot parse;
                // these conversions and SaveConfig's ToString both use the current culture.
                config.IsHide = Convert.ToBoolean(doc.DocumentElement.GetAttribute("IsHide"));
                config.Left = Convert.ToDouble(doc.DocumentElement.GetAttribute("Left"));
                config.Top = Convert.ToDouble(doc.DocumentElement.GetAttribute("Top"));
                // A Top of -1 is replaced with (WorkArea.Height - 550) / 2, for example 250 for a
                // 1050-high work area.
                if (config.Top == -1.0)
                {
                    config.Top = (SystemParameters.WorkArea.Height - 550.0) / 2.0;
                }
                // IsMultiLine and MultiIndex fall back to false and -1 when absent or unparsable;
                // a MultiIndex of -1 makes LoadToolbar give every button column 0.
                bool result = false;
                if (!bool.TryParse(doc.DocumentElement.GetAttribute("IsMultiLine"), out result))
                {
                    result = false;
                }
                config.IsMultiLine = result;
                int multiIndex = -1;
                if (!int.TryParse(doc.DocumentElement.GetAttribute("MultiIndex"), out multiIndex))
                {
                    multiIndex = -1;
                }
                config.MultiIndex = multiIndex;
                config.Tools = new System.Collections.Generic.List<ToolReference>();
                // Tool children for which ConfiguratorHelper returns null are skipped.
                foreach (XmlElement element in doc.DocumentElement.SelectNodes("Tool"))
                {
                    ToolReference tool = ConfiguratorHelper.LoadToolReference(element);
                    if (tool != null)
                    {
                        config.Tools.Add(tool);
                    }
                }
                return config;
            }
            return null;
        }

        /// <summary>
        /// Anything other than a ToolboxConfig is ignored. The document is written only to the user
        /// file, whatever path it was loaded from.
        /// </summary>
        protected override void SaveConfig(object config)
        {
            ToolboxConfig toolboxConfig = config as ToolboxConfig;
            if (toolboxConfig != null)
            {
                XmlDocument document = ConfiguratorHelper.CreateDocument();
                XmlElement root = document.CreateElement("ToolboxConfig");
                root.SetAttribute("Alignment", toolboxConfig.Alignment.ToString());
                root.SetAttribute("Left", toolboxConfig.Left.ToString());
                root.SetAttribute("Top", toolboxConfig.Top.ToString());
                root.SetAttribute("IsHide", toolboxConfig.IsHide.ToString());
                root.SetAttribute("IsMultiLine", toolboxConfig.IsMultiLine.ToString());
                root.SetAttribute("MultiIndex", toolboxConfig.MultiIndex.ToString());
                foreach (ToolReference reference in toolboxConfig.Tools)
                {
                    root.AppendChild(ConfiguratorHelper.SaveToolReference(document, reference));
                }

                document.AppendChild(root);
                document.Save(base.Userfile);
            }
        }
    }
}
