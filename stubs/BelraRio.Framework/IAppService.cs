// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host application: its work services and services.
    /// </summary>
    public interface IAppService
    {
        IEnumerable<IWorkService> WorkServices { get; }

        T GetService<T>();
    }
}
