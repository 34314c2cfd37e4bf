// Stands in for the BelraRio host program.
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// Runs drag-and-drop for the host.
    /// </summary>
    public interface IDragService
    {
        DragDropEffects DoDragDrop(DependencyObject source, object data, DragDropEffects allowedEffects);
    }
}
