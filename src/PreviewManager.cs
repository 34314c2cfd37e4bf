/*
 * Holds the preview presenters in a list, in the order they were added, and exposes them for
 * enumeration and counting.
 */
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The preview presenters of the toolbox.
    /// </summary>
    class PreviewManager
    {
        /// <summary>
        /// Duplicates are kept. Remove takes out only the first match and does nothing when the
        /// presenter is absent.
        /// </summary>
        private List<IPreviewPresenter> previewPresenters;

        public PreviewManager()
        {
            this.previewPresenters = new List<IPreviewPresenter>();
        }

        public IEnumerable<IPreviewPresenter> PreviewPresenters
        {
            get { return this.previewPresenters; }
        }

        public int PreviewPresenterCount
        {
            get { return this.previewPresenters.Count; }
        }

        public void Add(IPreviewPresenter previewPresenter)
        {
            this.previewPresenters.Add(previewPresenter);
        }

        public void Remove(IPreviewPresenter previewPresenter)
        {
            this.previewPresenters.Remove(previewPresenter);
        }
    }
}
