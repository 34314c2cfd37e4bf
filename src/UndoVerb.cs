/*
 * Forwards the toolbox Undo command to the Document Undo verb of the active workshop. Enabled
 * reports that verb's Enabled state and is false when there is no active workshop or the verb
 * cannot be found, so the toolbox verb follows the document's undo availability. ExecuteCore
 * resolves the verb again, executes it with a null argument, and does nothing when no workshop is
 * active.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.Undo")]
    [VerbAttribute("Toolbox", "Undo")]
    class UndoVerb : ToolboxVerb
    {
        public UndoVerb(VerbID id)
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
                    IVerb undo = service.GetVerb(new VerbID("Document", "Undo"));
                    return undo != null && undo.Enabled;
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
                IVerb undo = service.GetVerb(new VerbID("Document", "Undo"));
                undo.Execute(null);
            }
            return null;
        }
    }
}
