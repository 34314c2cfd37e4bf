/*
 * Root toolbox service that owns the spare services, components and verbs loaded as add-ins. On
 * initialize it starts hidden, loads spare services and components from Env, and initializes the
 * services before the components, so components can look services up. It then builds verbs from
 * types carrying VerbAttribute and refreshes the toolbar and sub toolbar status. Command names are
 * parsed as VerbIDs and routed to the matching verb for Query and Execute. Dispose raises Closing,
 * disposes the components before the services, and clears the verbs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Services.Toolbox")]
    internal class ToolboxService : WorkService, IToolboxService
    {
        #region Field

        private IToolboxComponent[] components;
        private IToolboxSpareService[] services;

        private Visibility visibility;
        private List<IToolboxVerb> verbs;
        private bool disposed;

        #endregion

        #region Constructor

        public ToolboxService()
        {
            verbs = new List<IToolboxVerb>();
        }

        #endregion

        #region IToolboxService

        public Visibility Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                // VisibilityChanged fires only on an actual change; ToolboxCustomMonitor listens
                // to it to hide and reshow its custom window.
                if (visibility != value)
                {
                    visibility = value;
                    OnVisibilityChanged(this, EventArgs.Empty);
                }
            }
        }

        public IEnumerable<IToolboxSpareService> SpareServices
        {
            get
            {
                return services;
            }
        }

        public int SpareServiceCount
        {
            get
            {
                // Reads services, which OnInitialize sets and Dispose sets to null, so this is
                // usable only between those two calls.
                return services.Length;
            }
        }

        public event EventHandler VisibilityChanged;

        public event EventHandler Closing;

        /// <summary>
        /// Returns the first spare service assignable to T, in add-in order, or default(T), which
        /// is null for an interface, when none matches.
        /// </summary>
        public T GetService<T>() where T : IToolboxSpareService
        {
            foreach (IToolboxSpareService s in services)
            {
                if (s is T)
                {
                    return (T)s;
                }
            }
            return default(T);
        }

        #endregion

        #region CommandHandler

        public override bool Query(string command, object args)
        {
            VerbID vid;
            if (VerbID.TryPrase(command, out vid))
            {
                IToolboxVerb verb = GetVerb(vid);
                if (verb != null)
                {
                    return verb.Enabled;
                }
            }
            // A command that does not parse as a VerbID, or that names no loaded verb, reports
            // false.
            return false;
        }

        public override object Execute(string command, object args)
        {
            VerbID vid;
            if (VerbID.TryPrase(command, out vid))
            {
                IToolboxVerb verb = GetVerb(vid);
                if (verb != null)
                {
                    verb.Execute(args);
                }
            }
            // Always returns null; unparsable commands and unknown verbs are ignored.
            return null;
        }

        #endregion

        #region Initialize and Dispose

        protected override void OnInitialize(object sender, EventArgs e)
        {
            base.OnInitialize(sender, e);

            // Startup visibility is assigned to the field, so no VisibilityChanged is raised here.
            visibility = System.Windows.Visibility.Hidden;

            services = Env.GetAddIns<IToolboxSpareService>();
            components = Env.GetAddIns<IToolboxComponent>();

            // Services are initialized first because the components' Initialize methods fetch
            // them, as ToolboxCustomMonitor and ToolboxSubToolbarMonitor do.
            foreach (IToolboxSpareService service in services)
            {
                service.Initialize(this);
            }
            foreach (IToolboxComponent component in components)
            {
                component.Initialize(this);
            }

            InitializeVerbs();

            // Status updates run last, once the services, components and verbs are all set up.
            IToolboxToolbarService toolbarService = this.GetService<IToolboxToolbarService>();
            toolbarService.UpdateStatus();
            IToolboxSubToolbarService subService = this.GetService<IToolboxSubToolbarService>();
            subService.UpdateStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                try
                {
                    if (disposing)
                    {
                        // Closing is raised before anything is torn down, so listeners can still
                        // reach the services.
                        OnClosing(this, EventArgs.Empty);
                        foreach (IToolboxComponent component in components)
                        {
                            component.Dispose();
                        }
                        components = null;

                        foreach (IToolboxSpareService service in services)
                        {
                            service.Dispose();
                        }
                        services = null;
                        verbs.Clear();
                    }
                    disposed = true;
                }
                finally
                {
                    // The base class is disposed even if a component or service throws during its
                    // own Dispose.
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Only types carrying a VerbAttribute become verbs; the first such attribute supplies
        /// Group and ID, and the type must have a constructor that takes that single VerbID.
        /// </summary>
        private void InitializeVerbs()
        {
            Type[] types = Env.GetAddInTypes<IToolboxVerb>();
            foreach (Type type in types)
            {
                object[] attrs = type.GetCustomAttributes(typeof(VerbAttribute), false);
                if (attrs.Length > 0)
                {
                    VerbAttribute attr = (VerbAttribute)attrs[0];
                    VerbID vid = new VerbID(attr.Group, attr.ID);
                    object obj = Activator.CreateInstance(type, new object[] { vid });
                    Helper.ThrowIfNull(obj, String.Format(SR.Get("Error.NullObject", type)));
                    IToolboxVerb verb = (IToolboxVerb)obj;
                    verb.Initialize(this);
                    verbs.Add(verb);
                }
            }
        }

        /// <summary>
        /// A linear search matching both Group and Id; if two verbs share an ID, the first one
        /// loaded is returned.
        /// </summary>
        private IToolboxVerb GetVerb(VerbID vid)
        {
            foreach (IToolboxVerb verb in verbs)
            {
                if (verb.VerbID.Group == vid.Group && verb.VerbID.Id == vid.Id)
                {
                    return verb;
                }
            }
            return null;
        }

        #endregion

        #region Event

        private void OnVisibilityChanged(object sender, EventArgs arg)
        {
            if (this.VisibilityChanged != null)
            {
                this.VisibilityChanged(sender, arg);
            }
        }

        private void OnClosing(object sender, EventArgs e)
        {
            if (this.Closing != null)
            {
                this.Closing(sender,e);
            }
        }

        #endregion
    }
}
