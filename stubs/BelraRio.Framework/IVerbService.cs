// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The verbs of a workshop.
    /// </summary>
    public interface IVerbService
    {
        IVerb GetVerb(VerbID id);

        void Execute(VerbID id, object arg);
    }
}
