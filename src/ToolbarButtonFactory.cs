using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// Creates the buttons of the toolbar and of the sub-toolbars.
    /// </summary>
    public static class ToolbarButtonFactory
    {
        public static IToolbarButton Create(Tool tool)
        {
            return new ToolbarButton(tool);
        }

        public static IToolbarButton CreateSubButton(Tool tool)
        {
            return new ToolbarButton(tool);
        }
    }
}
