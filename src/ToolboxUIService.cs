/*
 * Central toolbox view service. On initialization it creates the toolbar window wrapper and a
 * notification-area icon, and wires the underlying window's events. It then builds a control
 * lookup from every control-creator add-in that supports this service and records every
 * window-wrapper add-in. Show, Collapse and Close wrap window operations in paired before and
 * after events, while Hide and UnHide toggle the window silently using a private flag. Alignment,
 * location and hide state are read and written directly on the window control reached through
 * Window.Handle, so OnInitialize must run before those members are used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 视图控制器
    /// </summary>
    [AddIn( "Services.Toolbox.ToolboxUIService", "Ver1.0.0.0" )]
    internal sealed class ToolboxUIService : ToolboxSpareService, IToolboxUIService
    {
        /// <summary>
        /// Keyed by control-creator ID and filled only in OnInitialize; two creators with the same
        /// ID make Dictionary.Add throw there.
        /// </summary>
        private Dictionary<string, UIElement> controls;
        /// <summary>
        /// Created in the constructor so the list already exists when OnInitialize adds the
        /// window-wrapper add-ins.
        /// </summary>
        private List<IToolboxWindowWrapper> windows;
        private AppNotifyIcon notifyIcon;
        private bool disposed;
        /// <summary>
        /// Set only when Hide actually hides a visible window, so UnHide shows only a window that
        /// Hide itself hid.
        /// </summary>
        private bool isHided;

        public ToolboxUIService( )
        {
            this.windows = new List<IToolboxWindowWrapper>( );
        }

        public IToolbarWindowWrapper Window { get; set; }

        public string ID
        {
            get { return "Toolbox.UIService"; }
        }

        public HorizontalAlignment Alignment
        {
            get { return ToolboxWindow.Alignment; }
            set { ToolboxWindow.Alignment = value; }
        }

        public Point Location
        {
            get { return ToolboxWindow.ToolboxPosition; }
            set { ToolboxWindow.ToolboxPosition = value; }
        }

        public bool IsHide
        {
            get { return ToolboxWindow.IsHide; }
            set { ToolboxWindow.IsHide = value; }
        }

        /// <summary>
        /// True from the window's PreActived event until its Deactivated event.
        /// </summary>
        public bool IsFiring { get; private set; }

        public IEnumerable<UIElement> Controls
        {
            get { return this.controls.Values; }
        }

        public int ControlCount
        {
            get { return this.controls.Count; }
        }

        public event EventHandler Actived;

        public event EventHandler NotifyIconFired;

        public event EventHandler Showing;

        public event EventHandler Closing;

        public event EventHandler Collapsing;

        public event EventHandler Showed;

        public event EventHandler Closed;

        public event EventHandler Collapsed;

        public event EventHandler AlignmentChanged;

        public void Show( )
        {
            OnShowing( this, EventArgs.Empty );

            // The service is made visible before the window is shown; Collapse reverses this
            // order, hiding the window first and then collapsing the service.
            this.Service.Visibility = Visibility.Visible;

            ToolboxWindow.Show( );

            OnShowed( this, EventArgs.Empty );
        }

        public void Collapse( )
        {
            OnCollapsing( this, EventArgs.Empty );

            ToolboxWindow.Hide( );
            this.Service.Visibility = Visibility.Collapsed;

            OnCollapsed( this, EventArgs.Empty );
        }

        /// <summary>
        /// Unlike Collapse, this raises no events and leaves the service visibility untouched;
        /// calling it on an already hidden window does nothing.
        /// </summary>
        public void Hide( )
        {
            if ( ToolboxWindow.Visibility == Visibility.Visible )
            {
                ToolboxWindow.Hide( );
                this.isHided = true;
            }
        }

        public void UnHide( )
        {
            if ( this.isHided )
            {
                ToolboxWindow.Show( );
                this.isHided = false;
            }
        }

        /// <summary>
        /// Closing and Closed are raised only when a window control is present; the Closing handler
        /// below decides whether the window really closes.
        /// </summary>
        public void Close( )
        {
            if ( ToolboxWindow != null )
            {
                OnClosing( this, EventArgs.Empty );

                ToolboxWindow.Close( );

                OnClosed( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// An unknown ID returns default(T), which is null for these element types; a stored
        /// control of another type makes the cast throw InvalidCastException.
        /// </summary>
        public T GetControl<T>( string id ) where T : UIElement
        {
            if ( this.controls.ContainsKey( id ) )
            {
                return ( T ) this.controls[ id ];
            }

            return default( T );
        }

        /// <summary>
        /// Returns the first registered wrapper assignable to T, in the order the add-ins were
        /// added.
        /// </summary>
        public T GetWindow<T>( ) where T : IToolboxWindowWrapper
        {
            foreach ( IToolboxWindowWrapper wnd in this.windows )
            {
                if ( wnd is T )
                {
                    return ( T ) wnd;
                }
            }

            Helper.Throw("TODO");
            return default(T);
        }

        /// <summary>
        /// The notify icon exists only between OnInitialize and Dispose.
        /// </summary>
        public void NotifyIconShow( System.Windows.Controls.ContextMenu menu )
        {
            this.notifyIcon.ShowContextMenu( menu );
        }

        protected override void OnInitialize( )
        {
            this.controls = new Dictionary<string, UIElement>( );

            // Window must be assigned before the subscriptions below, because ToolboxWindow
            // reaches the window control through its Handle.
            this.Window = new ToolBoxWindowWrapper( );

            this.notifyIcon = new AppNotifyIcon( );
            this.notifyIcon.Visible = Visibility.Visible;
            this.notifyIcon.IconMouseUp += this.NotifyIcon_MouseUp;

            ToolboxWindow.Activated += ToolboxWindow_Activated;
            ToolboxWindow.Closing += ToolboxWindow_Closing;
            ToolboxWindow.Design += ToolboxWindow_Design;
            ToolboxWindow.PreActived += ToolboxWindow_PreActived;
            ToolboxWindow.Deactivated += ToolboxWindow_Deactivated;
            ToolboxWindow.AlignmentChanged += ToolboxWindow_AlignmentChanged;


            // Each supporting creator is called once here, so all controls are built eagerly at
            // initialization rather than on first lookup.
            IControlCreator[] creators = Env.GetAddIns<IControlCreator>( );
            foreach ( IControlCreator creator in creators )
            {
                if ( creator.IsSupport( this ) )
                {
                    this.controls.Add( creator.ID, creator.Create( ) );
                }
            }

            IToolboxWindowWrapper[] wnds = Env.GetAddIns<IToolboxWindowWrapper>( );
            foreach ( IToolboxWindowWrapper wnd in wnds )
            {
                this.windows.Add( wnd );
            }
        }

        /// <summary>
        /// The disposed flag makes a second call a no-op; base.Dispose runs in finally, so it still
        /// runs if disposing the icon or window throws.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( !this.disposed )
            {
                try
                {
                    if ( disposing )
                    {
                        if ( this.notifyIcon != null )
                        {
                            this.notifyIcon.Dispose( );
                            this.notifyIcon = null;
                        }

                        this.Window.Dispose( );
                        this.Window = null;
                    }

                    this.disposed = true;
                }
                finally
                {
                    base.Dispose( disposing );
                }
            }
        }

        private void OnActived( object sender, EventArgs e )
        {
            if ( this.Actived != null )
            {
                this.Actived( sender, e );
            }
        }

        private void OnShowing( object sender, EventArgs e )
        {
            if ( this.Showing != null )
            {
                this.Showing( sender, e );
            }
        }

        private void OnClosing( object sender, EventArgs e )
        {
            if ( this.Closing != null )
            {
                this.Closing( sender, e );
            }
        }

        private void OnNotifyIconFired( object sender, EventArgs e )
        {
            if ( this.NotifyIconFired != null )
            {
                this.NotifyIconFired( sender, e );
            }
        }

        /// <summary>
        /// Relayed as NotifyIconFired with the service as sender and empty arguments, so which
        /// mouse button was released is not passed on.
        /// </summary>
        private void NotifyIcon_MouseUp( object sender,
                System.Windows.Input.MouseButtonEventArgs e )
        {
            OnNotifyIconFired( this, EventArgs.Empty );
        }

        private void ToolboxWindow_Activated( object sender, EventArgs e )
        {
            OnActived( this, EventArgs.Empty );
        }

        private Tool GetSureTool( IToolService toolService,
            ToolReference toolReference )
        {
            Tool tool = toolService.Get( toolReference.ID );

            if ( tool is ToolContainer )
            {
                ToolContainer container = ( ToolContainer ) tool;

                foreach ( ToolReference reference in toolReference.SubToolReferences )
                {
                    Tool subTool = GetSureTool( toolService, reference );
                    container.Tools.Add( subTool );
                }
            }

            return tool;
        }

        /// <summary>
        /// UpdateStatus runs on the ToolboxMenu menu before it is shown, so the menu opens with its
        /// status already updated.
        /// </summary>
        private void ToolboxWindow_Design( object sender, EventArgs e )
        {
            IToolboxContextMenuService contextMenuService = Service.GetService<IToolboxContextMenuService>( );
            System.Windows.Controls.ContextMenu contextMenu = contextMenuService.Get( "ToolboxMenu" );
            contextMenuService.UpdateStatus( "ToolboxMenu" );
            
            ToolboxWindow.ShowContextMenu( contextMenu );
        }

        /// <summary>
        /// While the service is not disposed, a close request is turned into Collapse and
        /// cancelled, so the window stays alive and can be shown again; once disposed, the close
        /// proceeds.
        /// </summary>
        private void ToolboxWindow_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            if ( !this.disposed )
            {
                Collapse( );
            }
            e.Cancel = !this.disposed;
        }

        private void ToolboxWindow_Deactivated( object sender, EventArgs e )
        {
            IsFiring = false;
        }

        private void ToolboxWindow_PreActived( object sender, EventArgs e )
        {
            IsFiring = true;
        }

        private void ToolboxWindow_AlignmentChanged( object sender, EventArgs e )
        {
            OnAlignmentChanged( this, EventArgs.Empty );
        }

        private void OnCollapsing( object sender, EventArgs e )
        {
            if ( this.Collapsing != null )
            {
                this.Collapsing( sender, e );
            }
        }

        private void OnShowed( object sender, EventArgs e )
        {
            if ( this.Showed != null )
            {
                this.Showed( sender, e );
            }
        }

        private void OnClosed( object sender, EventArgs e )
        {
            if ( this.Closed != null )
            {
                this.Closed( sender, e );
            }
        }

        private void OnCollapsed( object sender, EventArgs e )
        {
            if ( this.Collapsed != null )
            {
                this.Collapsed( sender, e );
            }
        }

        private void OnAlignmentChanged( object sender, EventArgs e )
        {
            if ( this.AlignmentChanged != null )
            {
                this.AlignmentChanged( sender, e );
            }
        }

        /// <summary>
        /// Null when Window is unset, its Handle is null, or the Handle is not a
        /// ToolboxWindowControl; Alignment, Location, IsHide, Show, Collapse, Hide and the
        /// OnInitialize subscriptions dereference it without a check and so need a window control
        /// present.
        /// </summary>
        private ToolboxWindowControl ToolboxWindow
        {
            get
            {
                if ( this.Window != null && this.Window.Handle != null )
                {
                    return this.Window.Handle as ToolboxWindowControl;
                }

                return null;
            }
        }
    }
}
