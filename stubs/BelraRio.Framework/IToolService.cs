// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's tool definitions.
    /// </summary>
    public interface IToolService
    {
        IEnumerable<Tool> Tools { get; }

        Tool Get(string id);
    }
}
