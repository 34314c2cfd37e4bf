/*
 * Builds a WPF application and its 800 by 600 main window, then registers the global services with
 * Env. It then gathers the workshop service and every WorkService add-in into one AppService and
 * hands the workshop to the toolbox's workshop provider. The toolbox lookup only succeeds once the
 * work services are in the AppService, so it runs after the add-in loop. On exit, each work
 * service that implements IDisposable is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using BelraRio.Framework;
using BelraRio.Toolbox;

namespace BelraRio.ToolboxHost
{
    /// <summary>
    /// The start: does the host's part (services, work services, the workshop) and runs the toolbox add-in.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            // With this mode, closing the main window ends the application and raises the Exit
            // event handled below.
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;

            Window mainWindow = new Window();
            mainWindow.Title = Env.ProductName;
            mainWindow.Width = 800;
            mainWindow.Height = 600;
            app.MainWindow = mainWindow;

            // Profiles are read from a folder beside the executable and from a per-user folder
            // under roaming application data named after the product.
            string dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Profiles");
            string userFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Env.ProductName, "Profiles");

            // The profile service receives both folders plus every ProfileConfigurator add-in that
            // Env finds.
            Env.AddService(new ProfileService(dataFolder, userFolder, Env.GetAddIns<ProfileConfigurator>()));
            Env.AddService(new ToolService(Path.Combine(dataFolder, "Tools.xml")));
            Env.AddService(new DrawToolService(Path.Combine(dataFolder, "DrawTools.xml")));
            Env.AddService(new ProcessService());
            Env.AddService(new AppPlugInService());
            Env.AddService(new DragService());
            Env.AddService(new VersionService());
            Env.AddService(new GlobalMessageService());
            Env.AddService(new GenerationService());
            Env.AddService(new CertificationService());

            AppService appService = new AppService();
            WorkshopService workshopService = new WorkshopService(mainWindow);
            appService.Add(workshopService);
            foreach (WorkService service in Env.GetAddIns<WorkService>())
            {
                appService.Add(service);
            }

            appService.GetService<IToolboxService>().GetService<IToolboxWorkshopProvider>().ActiveWorkshop = workshopService.Workshop;

            // Only work services that implement IDisposable are disposed; the rest are left as
            // they are.
            app.Exit += delegate
            {
                foreach (IDisposable service in appService.WorkServices.OfType<IDisposable>())
                {
                    service.Dispose();
                }
            };

            // Run shows the main window and blocks until the application shuts down.
            app.Run(mainWindow);
        }
    }
}
