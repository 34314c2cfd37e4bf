/*
 * Adapts a DoubleColumnToolbarContainer to the IMultiToolbarPanel interface. Properties and
 * element operations pass straight through to the wrapped container. The container's button
 * double-click and size events are re-raised as this panel's ButtonRemoved and SizeChanged events.
 * Subscribers therefore receive the original sender from the container, not the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 工具栏面板
    /// </summary>
    internal class ToolbarPanel : IMultiToolbarPanel
    {
        private DoubleColumnToolbarContainer toolbar;

        /// <summary>
        /// Handlers are attached once here, so the panel relays the container's events from
        /// construction onward.
        /// </summary>
        public ToolbarPanel( DoubleColumnToolbarContainer tb )
        {
            this.toolbar = tb;
            this.toolbar.ButtonDoubleClickd += Toolbar_ButtonDoubleClickd;
            this.toolbar.SizeChanged += OnSizeChanged;
        }

        public Brush Background
        {
            get
            {
                return this.toolbar.Background;
            }
            set
            {
                this.toolbar.Background = value;
            }
        }

        /// <summary>
        /// Reading returns the rendered ActualWidth and ActualHeight, while writing sets the
        /// requested Width and Height, so a value just set may not read back until layout has run.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size( this.toolbar.ActualWidth, this.toolbar.ActualHeight );
            }
            set
            {
                this.toolbar.Width = value.Width;
                this.toolbar.Height = value.Height;
            }
        }

        /// <summary>
        /// False maps to Collapsed, so the toolbar gives up its layout space; a Hidden visibility
        /// set elsewhere also reads as false.
        /// </summary>
        public bool IsVisiable
        {
            get
            {
                return ( this.toolbar.Visibility == Visibility.Visible );
            }
            set
            {
                this.toolbar.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public int WrapIndex
        {
            get
            {
                return this.toolbar.WrapIndex;
            }
        }

        public bool IsDesigning
        {
            get
            {
                return this.toolbar.IsDesigning;
            }
            set
            {
                this.toolbar.IsDesigning = value;
            }
        }

        public IEnumerable<UIElement> Children
        {
            get { return this.toolbar.Children; }
        }

        public event EventHandler ButtonRemoved;

        public event EventHandler SizeChanged;

        public void Add( UIElement element )
        {
            this.toolbar.Add( element );
        }

        /// <summary>
        /// Uses the container's three-argument Insert with the position inside a line plus the line
        /// index; the two-argument Insert below passes no line index.
        /// </summary>
        public void Add( UIElement element, int index, int lineIndex )
        {
            this.toolbar.Insert( element, index, lineIndex );
        }

        public bool Contains( UIElement element )
        {
            return this.toolbar.Contains( element );
        }

        public void Remove( UIElement element )
        {
            this.toolbar.Remove( element );
        }

        public void Clear( )
        {
            this.toolbar.Clear( );
        }

        public void Insert( UIElement element, int index )
        {
            this.toolbar.Insert( element, index );
        }

        /// <summary>
        /// Uses FindName on the container, so only names in its name scope resolve, and an unknown
        /// name yields null.
        /// </summary>
        public object Find( string name )
        {
            return this.toolbar.FindName( name );
        }

        /// <summary>
        /// A double-click on a toolbar button is reported as ButtonRemoved; the panel itself
        /// removes nothing and leaves removal to subscribers.
        /// </summary>
        private void Toolbar_ButtonDoubleClickd( object sender, EventArgs e )
        {
            OnButtonRemoved( sender, e );
        }

        private void OnSizeChanged( object sender, EventArgs e )
        {
            if ( SizeChanged != null )
            {
                SizeChanged( sender, e );
            }
        }

        private void OnButtonRemoved( object sender, EventArgs e )
        {
            if ( ButtonRemoved != null )
            {
                ButtonRemoved( sender, e );
            }
        }
    }

}
