/*
 * Relays the Kits command and its argument to the Workshop Kits verb of the active workshop, which
 * is looked up through the workshop provider each time ActiveWorkshop is read. Enabled is fixed at
 * false, and ExecuteCore does nothing when no workshop is active.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.Kits")]
    [VerbAttribute("Toolbox", "Kits")]
    class KitsVerb : ToolboxVerb
    {
        public KitsVerb(VerbID id)
            : base(id)
        { }
        private IWorkshop ActiveWorkshop
        {
            get
            {
                IToolboxWorkshopProvider provider = GetSpareService<IToolboxWorkshopProvider>();
                return provider.ActiveWorkshop;
            }
        }
        public override bool Enabled
        {
            get
            {
                return false;
            }
        }

        protected override IAction ExecuteCore(object arg)
        {
            if (ActiveWorkshop != null)
            {
                IVerbService service = ActiveWorkshop.GetService<IVerbService>();
                service.Execute(new VerbID("Workshop", "Kits"), arg);
            }
            return null;
        }
    }
}
