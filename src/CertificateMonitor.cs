/*
 * Keeps the toolbox window enabled only while the certification service reports the TOOLBOX
 * feature of the current product as valid. Initialize subscribes to the service's Updated event
 * and starts a one-minute dispatcher timer. The tick and the event run the same check and write
 * the result to the window's IsEnabled. While the service is not ready, the window is left
 * enabled. Dispose stops the timer and detaches the event, so it relies on Initialize having run
 * first.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Workshop.Components.CertificateMonitor")]
    internal class CertificateMonitor : IToolboxComponent
    {
        #region Constants

        //TOOLBOX: 工具列
        private static readonly string ProductCode = Env.ProductName;
        /// <summary>
        /// Together with ProductCode, which is read once from Env.ProductName when the class is
        /// first used, this names the feature passed to IsValid.
        /// </summary>
        private const string FeatureCode = "TOOLBOX";
        /// <summary>
        /// Period of the re-check in seconds. Changes between ticks reach the window through the
        /// Updated event.
        /// </summary>
        private const int TimerIntervalSeconds = 60;

        #endregion

        #region Private fields

        private bool disposed;

        private DispatcherTimer timer;
        private IToolbarWindowWrapper mainWindow;
        private ICertificationService certificationService;
        #endregion

        #region Public methods

        public CertificateMonitor()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            Service = service;
            this.certificationService = this.Service.AppService.GetService<ICertificationService>();
            this.certificationService.Updated += this.CertificationService_Updated;

            var uiService = this.Service.GetService<IToolboxUIService>();
            this.mainWindow = uiService.Window;

            // Until the first tick, about 60 seconds after start, or the first Updated event,
            // IsEnabled is not touched by this component.
            this.timer = new DispatcherTimer(DispatcherPriority.Input);
            this.timer.Interval = TimeSpan.FromSeconds(TimerIntervalSeconds);
            this.timer.Tick += this.Timer_Tick;
            this.timer.IsEnabled = true;
            this.timer.Start();
        }
        #endregion


        #region Dispose methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The timer is stopped before the fields below are cleared, so no later tick
                    // reads a null service or window.
                    this.Stop();

                    this.certificationService.Updated -= this.CertificationService_Updated;
                    this.certificationService = null;
                    this.mainWindow = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }

        #endregion

        private void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Tick -= this.Timer_Tick;
                this.timer.IsEnabled = false;
                this.timer = null;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // If IsReady is false the result is true whatever IsValid would say. If it is true,
            // IsValid for the product and "TOOLBOX" alone decides whether the window is usable.
            this.mainWindow.Handle.IsEnabled = this.certificationService.IsReady ? this.certificationService.IsValid(ProductCode, FeatureCode) : true;
        }

        private void CertificationService_Updated(object sender, EventArgs e)
        {
            this.mainWindow.Handle.IsEnabled = this.certificationService.IsReady ? this.certificationService.IsValid(ProductCode, FeatureCode) : true;
        }
    }
}
