/*
 * Toolbox verb that forwards a background-setting request to the active workshop. It finds that
 * workshop through the toolbox workshop provider. It is enabled only while the workshop's document
 * manager reports an active slide. On execution it re-issues the Slide/BackgroundSet verb through
 * the workshop's verb service.
 */
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 背景设置
    /// </summary>
    [VerbAttribute( "Toolbox", "BackgroundSet" )]
    [AddIn( "Verbs.Toolbox.BackgroundSet" )]
    internal class BackgroundSetVerb : ToolboxVerb
    {
        public BackgroundSetVerb( VerbID id )
            : base( id )
        {
        }

        private IWorkshop ActiveWorkshop
        {
            get
            {
                // Resolved on every access, so the result follows whichever workshop the provider
                // reports at that moment; ActiveSlide and ExecuteCore each read it more than once.
                IToolboxWorkshopProvider provider = GetSpareService<IToolboxWorkshopProvider>( );
                return provider.ActiveWorkshop;
            }
        }

        public override bool Enabled
        {
            get { return ( ActiveSlide != null ); }
        }

        private IShapeSlide ActiveSlide
        {
            get
            {
                if ( ActiveWorkshop != null )
                {
                    IDocumentManager docManagerService = ActiveWorkshop.GetService<IDocumentManager>( );

                    return docManagerService.ActiveSlide;
                }

                return null;
            }
        }

        protected override IAction ExecuteCore( object arg )
        {
            if ( ActiveWorkshop != null )
            {
                IVerbService verbService = ActiveWorkshop.GetService<IVerbService>( );

                // No argument is passed on, and null is returned, so this verb yields no action
                // object of its own.
                verbService.Execute( new VerbID( "Slide", "BackgroundSet" ), null );
            }

            return null;
        }
    }
}
