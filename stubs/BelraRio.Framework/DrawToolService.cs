// Stands in for the BelraRio host program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Ink;
using System.Windows.Media;
using System.Xml;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's drawing tools, read from a data file of Group elements holding Tool elements.
    /// A tool with a Color draws ink: its Element is the DrawingAttributes of its strokes.
    /// </summary>
    public class DrawToolService : IDrawToolService
    {
        #region Field

        private readonly List<DrawToolGroup> groups = new List<DrawToolGroup>();

        #endregion

        #region Constructor

        public DrawToolService(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            foreach (XmlElement groupElement in doc.DocumentElement.SelectNodes("Group"))
            {
                DrawToolGroup group = new DrawToolGroup();
                group.ID = groupElement.GetAttribute("ID");
                foreach (XmlElement toolElement in groupElement.SelectNodes("Tool"))
                {
                    DrawTool tool = new DrawTool();
                    tool.ID = toolElement.GetAttribute("ID");
                    if (toolElement.HasAttribute("Color"))
                    {
                        DrawingAttributes attributes = new DrawingAttributes();
                        attributes.Color = (Color)ColorConverter.ConvertFromString(toolElement.GetAttribute("Color"));
                        attributes.Width = double.Parse(toolElement.GetAttribute("Width"), System.Globalization.CultureInfo.InvariantCulture);
                        attributes.Height = attributes.Width;
                        attributes.IsHighlighter = toolElement.GetAttribute("IsHighlighter") == "True";
                        tool.Element = attributes;
                    }
                    group.Tools.Add(tool);
                }
                this.groups.Add(group);
            }
        }

        #endregion

        #region IDrawToolService

        public IEnumerable<DrawToolGroup> Groups
        {
            get { return this.groups; }
        }

        public DrawToolGroup ActiveGroup { get; private set; }

        public DrawTool ActiveTool { get; private set; }

        public event EventHandler ToolChanged;

        /// <summary>
        /// Raised when the active tool's settings change; nothing in the stand-in changes them.
        /// </summary>
        public event EventHandler ToolUpdated
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Makes a group and one of its tools active: no group clears both, no tool takes the group's first.
        /// </summary>
        public void Active(string groupId, string toolId)
        {
            this.ActiveGroup = string.IsNullOrEmpty(groupId) ? null : this.groups.FirstOrDefault(g => g.ID == groupId);
            if (this.ActiveGroup == null)
            {
                this.ActiveTool = null;
            }
            else if (toolId == null)
            {
                this.ActiveTool = this.ActiveGroup.Tools.FirstOrDefault();
            }
            else
            {
                this.ActiveTool = this.ActiveGroup.Tools.FirstOrDefault(t => t.ID == toolId);
            }
            OnToolChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Event

        private void OnToolChanged(object sender, EventArgs e)
        {
            if (this.ToolChanged != null)
            {
                this.ToolChanged(sender, e);
            }
        }

        #endregion
    }
}
