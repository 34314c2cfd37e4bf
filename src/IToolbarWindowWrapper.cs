/*
 * Declares the toolbox window as its services see it: named panels, the multi-line state,
 * permission to drop, and drag events along with the current drop index.
 */
using System;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The toolbox window with its toolbar panels.
    /// </summary>
    public interface IToolbarWindowWrapper : IWindowWrapper
    {
        int CurrentDragIndex { get; }

        bool AllowDrop { set; }

        bool IsMultiLine { get; set; }

        event EventHandler<DragEventArgs> Draging;

        event EventHandler<DragEventArgs> Droped;

        event EventHandler ButtonDrag;

        IPanel GetPanel(string name);
    }
}
