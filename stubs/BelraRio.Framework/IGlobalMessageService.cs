// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Shows the host's global messages over a parent window.
    /// </summary>
    public interface IGlobalMessageService
    {
        void SetParent(IWindowWrapper parent);
    }
}
