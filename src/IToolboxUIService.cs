/*
 * Declares the spare service that owns the toolbox window. It covers alignment, location and the
 * hidden state; show, collapse and hide calls with their matching events; typed lookup of controls
 * by ID and of other toolbox windows; and the notify icon with its menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The toolbox window, its controls and its notify icon.
    /// </summary>
    public interface IToolboxUIService : IToolboxSpareService
    {
        IToolbarWindowWrapper Window { get; set; }

        HorizontalAlignment Alignment { get; set; }

        Point Location { get; set; }

        bool IsHide { get; set; }

        event EventHandler NotifyIconFired;

        event EventHandler Showing;

        event EventHandler Collapsing;

        event EventHandler AlignmentChanged;

        void Show();

        void Collapse();

        void Hide();

        void UnHide();

        T GetControl<T>(string id) where T : UIElement;

        T GetWindow<T>() where T : IToolboxWindowWrapper;

        void NotifyIconShow(ContextMenu menu);
    }
}
