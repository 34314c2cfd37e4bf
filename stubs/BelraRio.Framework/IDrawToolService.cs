// Stands in for the BelraRio host program.
using System;
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's drawing tools, grouped, with the active one.
    /// </summary>
    public interface IDrawToolService
    {
        IEnumerable<DrawToolGroup> Groups { get; }

        DrawToolGroup ActiveGroup { get; }

        DrawTool ActiveTool { get; }

        event EventHandler ToolChanged;

        event EventHandler ToolUpdated;

        void Active(string groupId, string toolId);
    }
}
