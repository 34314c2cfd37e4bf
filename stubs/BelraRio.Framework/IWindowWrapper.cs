// Stands in for the BelraRio host program.
using System;
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// A window of the host or an add-in.
    /// </summary>
    public interface IWindowWrapper : IDisposable
    {
        Window Handle { get; }

        Size Size { get; }

        event EventHandler Closed;

        void Show(IWindowWrapper owner);
    }
}
