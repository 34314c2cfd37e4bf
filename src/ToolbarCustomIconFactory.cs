using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// Creates the icons of the customise window.
    /// </summary>
    public static class ToolbarCustomIconFactory
    {
        public static ToolbarCustomIcon Create(Tool tool)
        {
            // The icon shows the tool's text as its content.
            return new ToolbarCustomIcon { Content = tool.Text };
        }
    }
}
