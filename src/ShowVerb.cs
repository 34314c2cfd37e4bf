/*
 * Toggles the toolbox. When Service.Service is not Visible, including when it is Hidden after
 * MinimizedVerb, it is made visible; when it is already visible, the Toolbox Minimized verb is
 * executed through the same Service.
 */
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.ToolboxShowUIVerb")]
    [VerbAttribute("Toolbox", "ShowToolbox")]
    class ShowVerb : ToolboxVerb
    {
        public ShowVerb(VerbID id)
            : base(id)
        { }

        protected override IAction ExecuteCore(object arg)
        {
            if (Service.Service.Visibility != Visibility.Visible)
            {
                Service.Service.Visibility = Visibility.Visible;
            }
            else
            {
                Service.Execute(new VerbID("Toolbox", "Minimized"), null);
            }
         
            return null;
        }
    }
}
