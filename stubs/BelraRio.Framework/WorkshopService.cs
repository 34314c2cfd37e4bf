// Stands in for the BelraRio host program.
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's work service that owns the workshop and its main window; "Global,Compose" brings that window up.
    /// </summary>
    public class WorkshopService : WorkService, IWorkshopService
    {
        #region Field

        private const string Compose = "Global,Compose";
        private readonly Window mainWindow;

        #endregion

        #region Constructor

        public WorkshopService(Window mainWindow)
        {
            this.mainWindow = mainWindow;
            this.Workshop = new Workshop();
        }

        #endregion

        #region Property

        public Workshop Workshop { get; private set; }

        #endregion

        #region CommandHandler

        public override bool Query(string command, object args)
        {
            return command == Compose;
        }

        public override object Execute(string command, object args)
        {
            if (command == Compose)
            {
                this.mainWindow.Show();
                if (this.mainWindow.WindowState == WindowState.Minimized)
                {
                    this.mainWindow.WindowState = WindowState.Normal;
                }
                this.mainWindow.Activate();
            }
            return null;
        }

        #endregion
    }
}
