/*
 * Declares the spare service for sub-toolbars. Tool lists are registered per group ID, one group
 * at a time is opened or closed, and buttons are looked up by tool ID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The sub-toolbars of the toolbox, one per tool group.
    /// </summary>
    public interface IToolboxSubToolbarService : IToolboxSpareService
    {
        IEnumerable<Tool> Tools { get; }

        /// <summary>
        /// Read-only here, so callers change the open group only through OpenSubToolbar and
        /// CloseSubToolbar.
        /// </summary>
        string ActiveGroup { get; }

        event EventHandler<ToolEventArgs> Click;

        event EventHandler Shown;

        event EventHandler Closing;

        event EventHandler StateUpdated;

        void AddSubToolbar(string groupID, List<Tool> tools);

        IEnumerable<Tool> GetSubToolbar(string groupID);

        void OpenSubToolbar(string groupID);

        void CloseSubToolbar();

        void UpdateStatus();

        IToolbarButton GetButton(string toolID);

        bool ContainsButton(string toolID);

        void SetContent(string ToolID, FrameworkElement content);
    }
}
