using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A window of the toolbox, found among the add-ins.
    /// </summary>
    public interface IToolboxWindowWrapper : IWindowWrapper
    {
    }
}
