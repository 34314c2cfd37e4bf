// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The host's service that renders draw-tool previews.
    /// </summary>
    public interface IGenerationService
    {
    }
}
