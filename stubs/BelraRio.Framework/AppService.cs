// Stands in for the BelraRio host program.
using System.Collections.Generic;
using BelraRio;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host application: runs its work services and finds services among them and in Env.
    /// </summary>
    public class AppService : IAppService
    {
        #region Field

        private readonly List<IWorkService> workServices = new List<IWorkService>();

        #endregion

        #region IAppService

        public IEnumerable<IWorkService> WorkServices
        {
            get { return this.workServices; }
        }

        public T GetService<T>()
        {
            foreach (IWorkService service in this.workServices)
            {
                if (service is T)
                {
                    return (T)service;
                }
            }
            return Env.GetService<T>();
        }

        #endregion

        #region Method

        public void Add(WorkService service)
        {
            this.workServices.Add(service);
            service.Initialize(this);
        }

        #endregion
    }
}
