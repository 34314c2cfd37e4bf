/*
 * Declares the customise window that a toolbox service drives. The service reads its tool list,
 * pushes in the valid tools and the switch state through write-only properties, and listens for
 * double-click, restore and multi-line switch events.
 */
using System;
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The customise window of the toolbox.
    /// </summary>
    public interface ICustomWindowWrapper : IToolboxWindowWrapper
    {
        IList<Tool> Tools { get; }

        IEnumerable<string> ValidTools { set; }

        bool SwitchEnable { set; }

        bool IsMultiLine { set; }

        event EventHandler<CustomToolArgs> DoubleClick;

        event EventHandler Restored;

        event EventHandler SwitchMultiLine;

        void Update();
    }
}
