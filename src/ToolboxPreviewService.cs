/*
 * Preview service that keeps its presenters in a PreviewManager and forwards adding, removing and
 * both read properties to it. On disposal it disposes and removes every presenter before running
 * the base disposal.
 */
using System;
using System.Collections.Generic;
using BelraRio.Framework;
using System.Linq;

namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.ToolboxSparesServices.ToolboxPreviewService")]
    class ToolboxPreviewService : ToolboxSpareService, IToolboxPreviewService
    {
        private bool disposed = false;
        private PreviewManager manager;

        public IEnumerable<IPreviewPresenter> PreviewPresenters
        {
            get { return this.manager.PreviewPresenters; }
        }

        public int PreviewPresenterCount
        {
            get { return this.manager.PreviewPresenterCount; }
        }

        public ToolboxPreviewService()
        {
            this.manager = new PreviewManager();
        }

        public void Add(IPreviewPresenter previewPresenter)
        {
            this.manager.Add(previewPresenter);
        }

        public void Remove(IPreviewPresenter previewPresenter)
        {
            this.manager.Remove(previewPresenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                try
                {
                    if (disposing)
                    {
                        // Each pass takes the current first presenter, disposes it and then
                        // removes it, so the loop ends once the count reaches zero. Every
                        // presenter must implement IDisposable, or the cast throws.
                        while (manager.PreviewPresenterCount > 0)
                        {
                            IPreviewPresenter previewPresenter = manager.PreviewPresenters.First();

                            ((IDisposable)previewPresenter).Dispose();

                            this.manager.Remove(previewPresenter);
                        }
                    }
                    this.disposed = true;
                }
                finally
                {
                    // Runs even if a presenter's Dispose throws, so the base still raises
                    // Disposing and clears Service.
                    base.Dispose(disposing);
                }
            }
        }
    }
}
