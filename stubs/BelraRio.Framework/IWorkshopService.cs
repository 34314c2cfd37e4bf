// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Marks the work service that owns the workshops.
    /// </summary>
    public interface IWorkshopService : IWorkService
    {
    }
}
