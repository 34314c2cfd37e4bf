using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The row or column of buttons of the open sub-toolbar.
    /// </summary>
    public class SubToolBarControl : StackPanel
    {
        /// <summary>
        /// Appends at the end, so buttons stand in adding order.
        /// </summary>
        public void Add(UIElement element)
        {
            this.Children.Add(element);
        }

        public void Clear()
        {
            this.Children.Clear();
        }
    }
}
