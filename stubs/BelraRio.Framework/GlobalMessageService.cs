// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Shows the host's global messages over the window set as their parent.
    /// </summary>
    public class GlobalMessageService : IGlobalMessageService
    {
        public IWindowWrapper Parent { get; private set; }

        public void SetParent(IWindowWrapper parent)
        {
            this.Parent = parent;
        }
    }
}
