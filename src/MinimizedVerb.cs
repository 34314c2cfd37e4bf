/*
 * Minimizes the toolbox by setting the visibility of Service.Service to Hidden; ShowVerb calls
 * this verb when the toolbox is already visible.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.MinimizedVerb")]
    [VerbAttribute("Toolbox", "Minimized")]
    class MinimizedVerb : ToolboxVerb
    {
        public MinimizedVerb(VerbID id)
            : base(id)
        { }
        protected override IAction ExecuteCore(object arg)
        {
            Service.Service.Visibility = System.Windows.Visibility.Hidden;
            return null;
        }
    }
}
