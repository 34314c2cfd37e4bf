using System;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The toolbox work service: its visibility and its spare services.
    /// </summary>
    public interface IToolboxService
    {
        Visibility Visibility { get; set; }

        IAppService AppService { get; }

        event EventHandler VisibilityChanged;

        event EventHandler Closing;

        /// <summary>
        /// Returns the spare service of type T held by this toolbox service.
        /// </summary>
        T GetService<T>() where T : IToolboxSpareService;
    }
}
