/*
 * Forwards the toolbox Do command to the Document Do verb of the active workshop, fetching it
 * fresh from that workshop's verb service on each call. Enabled follows that verb's Enabled state
 * and is false when there is no active workshop or the verb is absent. ExecuteCore runs the verb
 * with a null argument and does nothing when no workshop is active.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.Do")]
    [VerbAttribute("Toolbox", "Do")]
    class DoVerb : ToolboxVerb
    {
        public DoVerb(VerbID id)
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
                    IVerb doVerb = service.GetVerb(new VerbID("Document", "Do"));
                    return doVerb != null && doVerb.Enabled;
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
                IVerb doVerb = service.GetVerb(new VerbID("Document", "Do"));
                doVerb.Execute(null);
            }
            return null;
        }
    }
}
