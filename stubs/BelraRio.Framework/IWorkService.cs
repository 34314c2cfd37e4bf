// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A work service of the host application; answers command strings.
    /// </summary>
    public interface IWorkService
    {
        bool IsActive { get; }

        bool Query(string command, object args);

        object Execute(string command, object args);
    }
}
