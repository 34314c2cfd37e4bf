/*
 * Resets toolbox customization by calling ResetTool on the custom service; the verb keeps the
 * Enabled behaviour it inherits from its base class.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.SetToolboxToDefault")]
    [VerbAttribute("Toolbox", "SetDefault")]
    class SetToolboxToDefault : ToolboxVerb
    {
        public SetToolboxToDefault(VerbID id)
            : base(id)
        { }
        protected override IAction ExecuteCore(object arg)
        {
            IToolboxCustomService custom = GetSpareService<IToolboxCustomService>();
            custom.ResetTool();
            return null;
        }
    }
}
