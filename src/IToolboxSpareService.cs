using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A service of the toolbox, created and initialized by the toolbox service.
    /// </summary>
    public interface IToolboxSpareService : IDisposable
    {
        IToolboxService Service { get; }

        /// <summary>
        /// Hands in the owning toolbox service, afterwards returned by Service.
        /// </summary>
        void Initialize(IToolboxService service);
    }
}
