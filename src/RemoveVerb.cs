/*
 * Toolbox verb that removes a toolbar entry whose identifier arrives as the verb argument.
 */
using System.Collections.Generic;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [VerbAttribute( "Toolbox", "RemoveTool" )]
    [AddIn( "Verbs.RemoveToolbox" )]
    internal class RemoveVerb : ToolboxVerb
    {
        public RemoveVerb( VerbID id )
            : base( id )
        {
        }

        protected override IAction ExecuteCore( object arg )
        {
            // A non-string argument becomes null through the as cast, and that null is what the
            // toolbar service receives.
            string id = arg as string;

            IToolboxToolbarService toolbarService = GetSpareService<IToolboxToolbarService>( );
            toolbarService.Remove( id );

            return null;
        }
    }
}
