/*
 * Registry of toolbox verbs that relays each registered verb's Executed event through its own
 * Executed event. Lookups match on both group and ID. Execute runs a registered verb only while it
 * is enabled, and for an unknown VerbID offers the verb's string form to every active application
 * work service. OnInitialize creates the list, so Add, GetVerb and Execute require initialization,
 * and Dispose detaches from every verb and drops the list.
 */
using System;
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 动作服务
    /// </summary>
    [AddIn( "Services.Toolbox.ToolboxVerbService", "Ver1.0.0.0" )]
    internal class ToolboxVerbService : ToolboxSpareService, IToolboxVerbService
    {
        private List<IToolboxVerb> verbs;
        private bool disposed;

        public IEnumerable<IToolboxVerb> Verbs
        {
            get { return this.verbs; }
        }

        public int VerbCount
        {
            get { return this.verbs.Count; }
        }

        public event EventHandler<VerbExecutedEventArgs> Executed;

        /// <summary>
        /// The Contains check makes re-adding an equal verb a no-op, so its Executed handler is
        /// attached only once.
        /// </summary>
        public void Add( IToolboxVerb verb )
        {
            if ( !this.verbs.Contains( verb ) )
            {
                verb.Executed += Verb_Executed;
                this.verbs.Add( verb );
            }
        }

        public void Remove( VerbID verbID )
        {
            IToolboxVerb verb = GetVerb( verbID );
            if ( verb != null )
            {
                verb.Executed -= Verb_Executed;
                this.verbs.Remove( verb );
            }
        }

        /// <summary>
        /// Linear scan in registration order; the first verb whose group and ID both match wins, so
        /// a later verb with the same ID is never found.
        /// </summary>
        public IToolboxVerb GetVerb( VerbID verbID )
        {
            foreach ( IToolboxVerb verb in this.verbs )
            {
                if ( verbID.Group == verb.VerbID.Group && verbID.Id == verb.VerbID.Id )
                {
                    return verb;
                }
            }

            return null;
        }

        /// <summary>
        /// A registered but disabled verb is silently skipped and does not fall through to the work
        /// services.
        /// </summary>
        public void Execute( VerbID verbID, object args )
        {
            IVerb verb = GetVerb( verbID );

            if ( verb != null )
            {
                if ( verb.Enabled )
                {
                    verb.Execute( args );
                }
            }
            else
            {
                // Every active work service whose Query accepts the command executes it, not just
                // the first, so one unknown verb can run in several services.
                foreach ( IWorkService workService in Service.AppService.WorkServices )
                {
                    if ( workService.IsActive )
                    {
                        if ( workService.Query( verbID.ToString(), args ) )
                        {
                            workService.Execute( verbID.ToString(), args );
                        }
                    }
                }
            }
        }

        protected override void OnInitialize( )
        {
            this.verbs = new List<IToolboxVerb>( );
        }

        protected override void Dispose( bool disposing )
        {
            if ( !this.disposed )
            {
                try
                {
                    if ( disposing )
                    {
                        foreach ( IVerb verb in this.verbs )
                        {
                            verb.Executed -= Verb_Executed;
                        }

                        this.verbs.Clear( );
                        this.verbs = null;
                    }

                    this.disposed = true;
                }
                finally
                {
                    base.Dispose( disposing );
                }
            }
        }

        protected virtual void OnVerbExecuted( object sender, VerbExecutedEventArgs e )
        {
            if ( Executed != null )
            {
                Executed( sender, e );
            }
        }

        /// <summary>
        /// Relays through the virtual OnVerbExecuted so subclasses can intercept it, keeping the
        /// executing verb as sender.
        /// </summary>
        private void Verb_Executed( object sender, VerbExecutedEventArgs e )
        {
            OnVerbExecuted( sender, e );
        }
    }
}
