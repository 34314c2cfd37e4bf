using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A tool of the customise window, shown by its text.
    /// </summary>
    public class ToolbarCustomIcon : ContentControl
    {
        static ToolbarCustomIcon()
        {
            // Takes its look from the style keyed by this type in Themes/Generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarCustomIcon), new FrameworkPropertyMetadata(typeof(ToolbarCustomIcon)));
        }
    }
}
