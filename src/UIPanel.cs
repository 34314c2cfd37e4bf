/*
 * Wraps a WPF Panel as an IPanel. Every call is forwarded to the panel's Children collection, so
 * the elements appear in the layout of the panel passed to the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A pad of the toolbox window over a WPF panel.
    /// </summary>
    public class UIPanel : IPanel
    {
        private Panel panel;

        public UIPanel(Panel panel)
        {
            this.panel = panel;
        }

        public void Add(UIElement element)
        {
            this.panel.Children.Add(element);
        }

        public void Insert(UIElement element, int index)
        {
            // Arguments are swapped to match UIElementCollection.Insert. Index 0 puts the element
            // first, and an index equal to the child count appends it.
            this.panel.Children.Insert(index, element);
        }

        public void Remove(UIElement element)
        {
            this.panel.Children.Remove(element);
        }

        public bool Contains(UIElement element)
        {
            return this.panel.Children.Contains(element);
        }
    }
}
