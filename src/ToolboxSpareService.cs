/*
 * Base for toolbox spare services. It provides a one-time Initialize that stores the service,
 * calls the OnInitialize hook and then raises Initialized. It also provides the standard dispose
 * pattern, which raises Disposing and clears Service.
 */
using System;

namespace BelraRio.Toolbox
{
    abstract class ToolboxSpareService : IToolboxSpareService
    {
        public bool IsInitialized { get; private set; }

        public event EventHandler Initialized;
        private void OnInitialized(object sender, EventArgs e)
        {
            if (this.Initialized != null)
            {
                this.Initialized(sender, e);
            }
        }

        public event EventHandler Disposing;
        private void OnDisposing(object sender, EventArgs e)
        {
            if (this.Disposing != null)
            {
                this.Disposing(sender, e);
            }
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            // Later calls are ignored, even with a different service.
            if (!this.IsInitialized)
            {
                this.Service = service;

                this.OnInitialize();

                // Set only after OnInitialize, so the hook sees Service already assigned while
                // IsInitialized is still false.
                this.IsInitialized = true;
                this.OnInitialized(this, EventArgs.Empty);
            }
        }

        protected virtual void OnInitialize()
        {
        }

        private bool disposed = false;
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Disposing is raised at most once, and only for an explicit Dispose, not from a
                // finalizer path.
                if (disposing)
                {
                    this.OnDisposing(this, EventArgs.Empty);

                    this.Service = null;
                }
                this.disposed = true;
            }
        }
    }
}
