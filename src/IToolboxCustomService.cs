using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The customise (design) state of the toolbox.
    /// </summary>
    public interface IToolboxCustomService : IToolboxSpareService
    {
        /// <summary>
        /// True while the toolbox is in customise (design) mode.
        /// </summary>
        bool IsDesigning { get; set; }

        event EventHandler IsDesigningChanged;

        event EventHandler Reset;

        void ResetTool();
    }
}
