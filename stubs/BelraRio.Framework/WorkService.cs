// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// Base of the host's work services: started by the AppService, answers command strings.
    /// </summary>
    public abstract class WorkService : IWorkService, IDisposable
    {
        #region Field

        private bool disposed;

        #endregion

        #region Property

        public IAppService AppService { get; private set; }

        public bool IsActive { get; private set; }

        #endregion

        #region Method

        public void Initialize(IAppService appService)
        {
            this.AppService = appService;
            this.IsActive = true;
            OnInitialize(this, EventArgs.Empty);
        }

        protected virtual void OnInitialize(object sender, EventArgs e)
        {
        }

        public virtual bool Query(string command, object args)
        {
            return false;
        }

        public virtual object Execute(string command, object args)
        {
            return null;
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.IsActive = false;
                this.disposed = true;
            }
        }

        #endregion
    }
}
