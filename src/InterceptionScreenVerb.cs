/*
 * Always-enabled toolbox verb that fetches the plug-in registered as "Global.ScreenCapture" and
 * starts it with the toolbar window wrapper and the current alignment from the toolbox UI service.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn( "Verbs.Toolbox.InterceptionScreen" )]
    [VerbAttribute( "Toolbox", "InterceptionScreen" )]
    internal class InterceptionScreenVerb : ToolboxVerb
    {
        public InterceptionScreenVerb( VerbID id )
            : base( id )
        {
        }

        public override bool Enabled
        {
            get { return true; }
        }

        protected override IAction ExecuteCore( object arg )
        {
            IToolboxUIService uiService = GetSpareService<IToolboxUIService>( );

            IAppPlugInService plugInService = GetWorkService<IAppPlugInService>( );

            IAppPlugIn plugIn = plugInService.Get( "Global.ScreenCapture" );
            
            // The plug-in receives these positionally: the window first, the alignment second.
            plugIn.Startup( new object[] { uiService.Window, uiService.Alignment } );

            return null;
        }
    }
}
