/*
 * Reverses HideVerb: it makes the "NotifyMenu" context menu visible again if that menu exists,
 * then calls UnHide on the toolbox UI service. Unlike HideVerb, it does not call UpdateLayout on
 * the menu.
 */
using System.Windows;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.UnHideToolbox")]
    [VerbAttribute("Global", "UnHide")]
    class UnHideVerb : ToolboxVerb
    {
        /// <summary>
        /// Must match the name that HideVerb collapses, or the menu would stay collapsed after
        /// unhiding.
        /// </summary>
        private static readonly string menuName = "NotifyMenu";
        public UnHideVerb(VerbID id)
            : base(id)
        { }

        protected override IAction ExecuteCore(object arg)
        {
            IToolboxContextMenuService context = Service.Service.GetService<IToolboxContextMenuService>();
            ContextMenu menu = context.Get(menuName);
            if (menu != null)
            {
                menu.Visibility = Visibility.Visible;
            }

            IToolboxUIService ui = Service.Service.GetService<IToolboxUIService>();
            ui.UnHide();
            return null;
        }

    }
}
