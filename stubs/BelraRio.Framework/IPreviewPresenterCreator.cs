// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Creates preview presenters for the draw tools it supports.
    /// </summary>
    public interface IPreviewPresenterCreator
    {
        bool IsSupport(DrawTool tool);

        IPreviewPresenter Create(DrawTool tool, string preview);
    }
}
