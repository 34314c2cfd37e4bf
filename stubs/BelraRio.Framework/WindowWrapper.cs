// Stands in for the BelraRio host program.
using System;
using System.Windows;

namespace BelraRio.Framework
{
    /// <summary>
    /// Base of the host's window wrappers: a WPF window behind IWindowWrapper.
    /// </summary>
    public abstract class WindowWrapper : IWindowWrapper
    {
        #region Property

        public abstract Window Handle { get; }

        public virtual Size Size
        {
            get { return new Size(this.Handle.ActualWidth, this.Handle.ActualHeight); }
            set
            {
                this.Handle.Width = value.Width;
                this.Handle.Height = value.Height;
            }
        }

        #endregion

        #region Method

        public virtual void Show(IWindowWrapper owner)
        {
            this.Handle.Owner = owner.Handle;
            this.Handle.Show();
        }

        public virtual bool? ShowDialog(IWindowWrapper owner)
        {
            this.Handle.Owner = owner.Handle;
            return this.Handle.ShowDialog();
        }

        public virtual void Close()
        {
            this.Handle.Close();
        }

        #endregion

        #region Event

        public event EventHandler Closed;

        protected void OnClosed(object sender, EventArgs e)
        {
            if (this.Closed != null)
            {
                this.Closed(sender, e);
            }
        }

        protected virtual void OnActive(object sender, EventArgs e)
        {
        }

        protected virtual void OnDeactive(object sender, EventArgs e)
        {
        }

        protected virtual void OnShowing(object sender, EventArgs e)
        {
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
