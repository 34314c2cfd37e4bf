using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A component of the toolbox, initialized after the spare services.
    /// </summary>
    public interface IToolboxComponent : IDisposable
    {
        /// <summary>
        /// Receives the toolbox service the component works with.
        /// </summary>
        void Initialize(IToolboxService service);
    }
}
