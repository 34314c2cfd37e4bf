// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Hands out the host's plug-ins by id.
    /// </summary>
    public interface IAppPlugInService
    {
        IAppPlugIn Get(string id);
    }
}
