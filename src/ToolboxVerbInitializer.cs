/*
 * Component that, when initialized with the toolbox service, instantiates every verb add-in type
 * that carries a VerbAttribute. Each instance is constructed with a VerbID built from the
 * attribute's Group and ID, initialized with the service and registered with the toolbox verb
 * service. After all verbs are registered it asks the toolbar service to update its status, so
 * toolbar entries can reflect the new verbs.
 */
using System;

using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 动作初始化器
    /// </summary>
    [AddIn( "Components.ToolboxVerbInitializer")]
    internal class ToolboxVerbInitializer : IToolboxComponent
    {
        private bool disposed;

        public ToolboxVerbInitializer( )
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize( IToolboxService service )
        {
            Service = service;

            IToolboxVerbService verbService = service.GetService<IToolboxVerbService>( );

            Type[] types = Env.GetAddInTypes<IToolboxVerb>( );

            foreach ( Type type in types )
            {
                // Inherited attributes are not considered, so the attribute must sit on the verb
                // class itself; types without one are skipped, and only the first is used when
                // there are several.
                object[] attributes = type.GetCustomAttributes( typeof( VerbAttribute ), false );

                if ( attributes.Length > 0 )
                {
                    VerbAttribute attribute = ( VerbAttribute ) attributes[ 0 ];

                    // The type must have a public or accessible constructor taking a single
                    // VerbID, as the verb classes here do; a result that is not an IToolboxVerb is
                    // skipped.
                    IToolboxVerb instance = Activator.CreateInstance( type,
                        new object[] { new VerbID( attribute.Group, attribute.ID ) } ) as IToolboxVerb;

                    if ( instance != null )
                    {
                        instance.Initialize( service );

                        verbService.Add( instance );
                    }
                }
            }

            IToolboxToolbarService toobarService = service.GetService<IToolboxToolbarService>( );
            toobarService.UpdateStatus( );
        }

        public void Dispose( )
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
            if ( !this.disposed )
            {
                if ( disposing )
                {
                    // Only the service reference is released here; the registered verbs remain
                    // owned by the verb service.
                    Service = null;
                }

                this.disposed = true;
            }
        }
    }
}
