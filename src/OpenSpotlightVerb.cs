/*
 * Toolbox verb that starts the "Global.Spotlight" plug-in. It is enabled only while the plug-in
 * service can supply that plug-in, and reports itself as running while the plug-in is active.
 */
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [VerbAttribute( "Toolbox", "OpenSpotlight" )]
    [AddIn( "Verbs.Toolbox.OpenSpotlight" )]
    internal class OpenSpotlightVerb : ToolboxVerb
    {
        private static readonly string spotlightID = "Global.Spotlight";

        public OpenSpotlightVerb( VerbID id )
            : base( id )
        {
        }

        public override bool Enabled
        {
            get { return ( SpotlightPlugIn != null ); }
        }

        public override bool IsRuning( object arg )
        {
            IAppPlugIn plugin = SpotlightPlugIn;
            return ( plugin != null && plugin.IsActived );
        }

        protected override IAction ExecuteCore( object arg )
        {
            IToolboxUIService service = this.Service.Service.GetService<IToolboxUIService>( );
            // The verb argument goes first in the startup array, followed by the toolbar window
            // wrapper.
            SpotlightPlugIn.Startup( new object[] { arg, service.Window } );
            return null;
        }

        /// <summary>
        /// Looked up again on each access rather than cached, so Enabled, IsRuning and ExecuteCore
        /// each see the plug-in service's current answer.
        /// </summary>
        private IAppPlugIn SpotlightPlugIn
        {
            get
            {
                IAppPlugInService plugInService = GetWorkService<IAppPlugInService>( );
                return plugInService.Get( spotlightID );
            }
        }
    }
}
