// Stands in for the BelraRio host program.
using System.Xml;

namespace BelraRio.Framework
{
    /// <summary>
    /// Reads and writes tool references as Tool elements (ID attribute) with nested Tool children.
    /// </summary>
    public static class ConfiguratorHelper
    {
        public static XmlDocument CreateDocument()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            return document;
        }

        public static ToolReference LoadToolReference(XmlElement element)
        {
            string id = element.GetAttribute("ID");
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            ToolReference reference = new ToolReference();
            reference.ID = id;
            foreach (XmlElement child in element.SelectNodes("Tool"))
            {
                ToolReference sub = LoadToolReference(child);
                if (sub != null)
                {
                    reference.SubToolReferences.Add(sub);
                }
            }
            return reference;
        }

        public static XmlElement SaveToolReference(XmlDocument document, ToolReference reference)
        {
            XmlElement element = document.CreateElement("Tool");
            element.SetAttribute("ID", reference.ID);
            foreach (ToolReference sub in reference.SubToolReferences)
            {
                element.AppendChild(SaveToolReference(document, sub));
            }
            return element;
        }
    }
}
