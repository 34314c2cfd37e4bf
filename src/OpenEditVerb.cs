/*
 * Always-enabled toolbox verb that hands the "Global,Compose" command to the first application
 * work service that is a workshop service and accepts the command in its Query check.
 */
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [VerbAttribute( "Toolbox", "OpenEdit" )]
    [AddIn( "Verbs.Toolbox.OpenEdit" )]
    internal class OpenEditVerb : ToolboxVerb
    {
        public OpenEditVerb( VerbID id )
            : base( id )
        {
        }

        public override bool Enabled
        {
            get { return true; }
        }

        protected override IAction ExecuteCore( object arg )
        {
            const string openComposite = "Global,Compose";

            // The command is always queried and executed with a null argument.
            object args = null;

            // The loop stops at the first match, so at most one workshop executes the command; if
            // none accepts it, nothing happens.
            foreach ( IWorkService workService in Service.Service.AppService.WorkServices )
            {
                if ( workService is IWorkshopService && workService.Query( openComposite, args ) )
                {
                    workService.Execute( openComposite, args );
                    break;
                }
            }
            return null;
        }
    }
}
