// Stands in for the BelraRio host program.
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// Runs drag-and-drop through WPF.
    /// </summary>
    public class DragService : IDragService
    {
        public DragDropEffects DoDragDrop(DependencyObject source, object data, DragDropEffects allowedEffects)
        {
            return DragDrop.DoDragDrop(source, data, allowedEffects);
        }
    }
}
