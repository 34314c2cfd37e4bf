using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The preview presenters of the toolbox buttons.
    /// </summary>
    public interface IToolboxPreviewService : IToolboxSpareService
    {
        /// <summary>
        /// The presenters shown as content of sub-toolbar buttons.
        /// </summary>
        IEnumerable<IPreviewPresenter> PreviewPresenters { get; }

        void Add(IPreviewPresenter previewPresenter);
    }
}
