/*
 * Hides the toolbox. It first collapses the context menu registered as "NotifyMenu", if one
 * exists, and forces a layout pass on it, then calls Hide on the UI service. UnHideVerb does the
 * reverse with the same menu name.
 */
using System.Windows;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.HideToolbox")]
    [VerbAttribute("Global", "Hide")]
    class HideVerb : ToolboxVerb
    {
        private static readonly string menuName = "NotifyMenu";
        public HideVerb(VerbID id)
            : base(id)
        { }
        protected override IAction ExecuteCore(object arg)
        {
            IToolboxContextMenuService context = Service.Service.GetService<IToolboxContextMenuService>();
            ContextMenu menu = context.Get(menuName);
            if (menu != null)
            {
                menu.Visibility = Visibility.Collapsed;
                menu.UpdateLayout();
            }
            IToolboxUIService ui = Service.Service.GetService<IToolboxUIService>();
            ui.Hide();
            return null;
        }
    }
}
