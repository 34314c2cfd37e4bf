// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A workshop (an open document window) of the host.
    /// </summary>
    public interface IWorkshop
    {
        T GetService<T>();
    }
}
