// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A slide of the host's document.
    /// </summary>
    public interface IShapeSlide
    {
    }
}
