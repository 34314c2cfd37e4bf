using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A verb of the toolbox.
    /// </summary>
    public interface IToolboxVerb : IVerb
    {
        VerbID VerbID { get; }

        /// <summary>
        /// Hands in the toolbox service before the verb is executed.
        /// </summary>
        void Initialize(IToolboxService service);
    }
}
