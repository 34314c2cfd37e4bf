// Stands in for the BelraRio host program.
using System.Collections.Generic;
using System.Xml;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's tool definitions, read from a data file: VerbTool and ToolContainer elements.
    /// Every call hands out new Tool objects.
    /// </summary>
    public class ToolService : IToolService
    {
        #region Field

        private readonly List<XmlElement> elements = new List<XmlElement>();

        #endregion

        #region Constructor

        public ToolService(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    this.elements.Add(element);
                }
            }
        }

        #endregion

        #region IToolService

        public IEnumerable<Tool> Tools
        {
            get
            {
                List<Tool> tools = new List<Tool>();
                foreach (XmlElement element in this.elements)
                {
                    tools.Add(CreateTool(element));
                }
                return tools;
            }
        }

        public Tool Get(string id)
        {
            foreach (XmlElement element in this.elements)
            {
                if (element.GetAttribute("ID") == id)
                {
                    return CreateTool(element);
                }
            }
            return null;
        }

        #endregion

        #region Method

        private static Tool CreateTool(XmlElement element)
        {
            Tool tool;
            if (element.Name == "ToolContainer")
            {
                tool = new ToolContainer();
            }
            else
            {
                VerbID verbID;
                VerbID.TryPrase(element.GetAttribute("VerbID"), out verbID);
                VerbTool verbTool = new VerbTool();
                verbTool.VerbID = verbID;
                verbTool.Arguments = element.GetAttribute("Arguments");
                verbTool.Preview = element.GetAttribute("Preview");
                tool = verbTool;
            }
            tool.ID = element.GetAttribute("ID");
            tool.Text = element.GetAttribute("Text");
            return tool;
        }

        #endregion
    }
}
