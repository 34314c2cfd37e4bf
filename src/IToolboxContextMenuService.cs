/*
 * Declares the spare service for toolbox context menus. Tools are added under a menu name, menus
 * are fetched by that name, and Click reports the tool behind a chosen item.
 */
using System;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The context menus of the toolbox.
    /// </summary>
    public interface IToolboxContextMenuService : IToolboxSpareService
    {
        event EventHandler<ToolEventArgs> Click;

        void Add(string contextMenuName, Tool tool);

        ContextMenu Get(string contextMenuName);

        void UpdateStatus(string contextMenuName);

        void ModifyText(string VerbID, string newText);
    }
}
