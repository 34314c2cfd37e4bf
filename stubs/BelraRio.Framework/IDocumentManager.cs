// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The document of a workshop.
    /// </summary>
    public interface IDocumentManager
    {
        IShapeSlide ActiveSlide { get; }
    }
}
