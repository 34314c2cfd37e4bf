/*
 * Defines the element operations shared by toolbox panels, plus a multi-toolbar extension that
 * adds a design-mode flag, enumeration of children, a removal event and insertion at a position
 * within a given line.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A panel of the toolbox window that holds controls.
    /// </summary>
    public interface IPanel
    {
        void Add(UIElement element);
        void Insert(UIElement element, int index);
        void Remove(UIElement element);
        bool Contains(UIElement element);
    }

    interface IMultiToolbarPanel : IPanel
    {
        int WrapIndex { get; }
        bool IsDesigning { get; set; }
        IEnumerable<UIElement> Children { get; }
        event EventHandler ButtonRemoved;
        void Add(UIElement element, int index, int lineIndex);
    }
}
