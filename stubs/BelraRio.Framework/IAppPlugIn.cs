// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A plug-in of the host program (spotlight, screen capture ...).
    /// </summary>
    public interface IAppPlugIn
    {
        bool IsActived { get; }

        void Startup(params object[] args);
    }
}
