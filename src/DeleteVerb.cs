/*
 * Forwards the toolbox delete command to the SmartDelete verb in the Workshop category of the
 * active workshop. Enabled mirrors that verb's own Enabled state and is false when no workshop is
 * active or the verb is not found. ExecuteCore looks the verb up again on every call and runs it
 * with a null argument.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.Delete")]
    [VerbAttribute("Toolbox", "Delete")]
    class DeleteVerb : ToolboxVerb
    {
        public DeleteVerb(VerbID id)
            : base(id)
        { }

        public override bool Enabled
        {
            get
            {
                IToolboxWorkshopProvider provider = GetSpareService<IToolboxWorkshopProvider>();
                if (provider.ActiveWorkshop != null)
                {
                    IVerbService service = provider.ActiveWorkshop.GetService<IVerbService>();
                    IVerb smartDelete = service.GetVerb(new VerbID("Workshop", "SmartDelete"));
                    // A SmartDelete verb that cannot be found disables this verb instead of
                    // raising an error.
                    return smartDelete != null && smartDelete.Enabled;
                }
                return false;
            }
        }

        protected override IAction ExecuteCore(object arg)
        {
            IToolboxWorkshopProvider provider = GetSpareService<IToolboxWorkshopProvider>();
            if (provider.ActiveWorkshop != null)
            {
                IVerbService service = provider.ActiveWorkshop.GetService<IVerbService>();
                IVerb smartDelete = service.GetVerb(new VerbID("Workshop", "SmartDelete"));
                smartDelete.Execute(null);
            }
            return null;
        }
    }
}
