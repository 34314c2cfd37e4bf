using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The active workshop, handed in by the host.
    /// </summary>
    public interface IToolboxWorkshopProvider : IToolboxSpareService
    {
        /// <summary>
        /// The workshop the toolbox works on, set by the host.
        /// </summary>
        IWorkshop ActiveWorkshop { get; set; }
    }
}
