// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The host's preview renderer; the stand-in's presenters draw their previews themselves.
    /// </summary>
    public class GenerationService : IGenerationService
    {
    }
}
