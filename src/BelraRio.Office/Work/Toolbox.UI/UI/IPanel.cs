using System;
using System.Collections.Generic;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    interface IMultiToolbarPanel : IPanel
    {
        int WrapIndex { get; }
        bool IsDesigning { get; set; }
        IEnumerable<UIElement> Children { get; }
        event EventHandler ButtonRemoved;
        void Add(UIElement element, int index, int lineIndex);
    }
}
