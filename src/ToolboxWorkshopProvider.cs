/*
 * Spare service that only stores a freely settable active workshop.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("")]
    class ToolboxWorkshopProvider : ToolboxSpareService, IToolboxWorkshopProvider
    {
        public IWorkshop ActiveWorkshop { get; set; }
    }
}
