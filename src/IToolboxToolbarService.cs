/*
 * Declares the spare service for the main toolbar's ordered tools. Tools are added, inserted at an
 * index or removed by ID, and the Click, ToolChanging and ToolChanged events report what happens.
 */
using System;
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The tools of the main toolbar.
    /// </summary>
    public interface IToolboxToolbarService : IToolboxSpareService
    {
        IEnumerable<Tool> Tools { get; }

        int ToolCount { get; }

        event EventHandler<ToolEventArgs> Click;

        /// <summary>
        /// ToolChangedArgs carries IsLegal, which a ToolChanging handler can set to false.
        /// </summary>
        event EventHandler<ToolChangedArgs> ToolChanging;

        event EventHandler<ToolChangedArgs> ToolChanged;

        event EventHandler StateUpdated;

        int IndexOf(string toolId);

        void Add(Tool tool);

        void Remove(string id);

        void Clear();

        void Insert(Tool tool, int index);

        void UpdateStatus();

        IToolbarButton GetButton(string toolId);
    }
}
