// Stands in for the BelraRio host program.
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// Shows a live preview of a draw tool.
    /// </summary>
    public interface IPreviewPresenter
    {
        bool IsInitialized { get; }

        DrawTool Tool { get; }

        FrameworkElement Content { get; }

        Size Size { get; }

        void Initialize(IGenerationService service);

        void Update();
    }
}
