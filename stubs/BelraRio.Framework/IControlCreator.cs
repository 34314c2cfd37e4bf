// Stands in for the BelraRio host program.
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// Creates a control for a UI service that supports it.
    /// </summary>
    public interface IControlCreator
    {
        string ID { get; }

        bool IsSupport(object uiService);

        UIElement Create();
    }
}
