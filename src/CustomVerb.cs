/*
 * Switches the toolbox into design mode by setting IsDesigning on the custom service; while that
 * flag is set, VerbSynchronizer skips its toolbar status updates.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.CustomToolbox")]
    [VerbAttribute("Toolbox", "CustomToolbox")]
    class CustomVerb : ToolboxVerb
    {
        public CustomVerb(VerbID id)
            : base(id)
        { }
        protected override IAction ExecuteCore(object arg)
        {
            IToolboxCustomService custom = GetSpareService<IToolboxCustomService>();
            custom.IsDesigning = true;
            return null;
        }

    }
}
