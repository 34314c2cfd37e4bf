/*
 * Holds the toolbox's design-mode flag and raises two events. Setting IsDesigning raises
 * IsDesigningChanged only when the value changes, so setting the same value again is silent.
 * ResetTool only raises Reset and leaves the work to subscribers such as ToolboxCustomMonitor.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.ToolboxSparesServices.ToolboxCustomService")]
    internal class ToolboxCustomService : ToolboxSpareService, IToolboxCustomService
    {
        #region Field

        private bool isDesigning;

      

        #endregion

        #region Constructor

        public ToolboxCustomService()
        {
            isDesigning = false;
        }

        #endregion

        #region IToolboxCustomService

        public bool IsDesigning
        {
            get
            {
                return isDesigning;
            }
            set
            {               
                if (isDesigning != value)
                {
                    // The field is assigned before the event is raised, so handlers already read
                    // the new value from IsDesigning.
                    isDesigning = value;
                    OnIsDesigningChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsDesigningChanged;

        public event EventHandler Reset;

        public void ResetTool()
        {
            OnReset(this, EventArgs.Empty);
        }

        #endregion

        private void OnIsDesigningChanged(object sender, EventArgs e)
        {
            if (this.IsDesigningChanged != null)
            {
                this.IsDesigningChanged(sender,e);
            }
        }

        private void OnReset(object sender,EventArgs e)
        {
            if (this.Reset != null)
            {
                this.Reset(sender,e);
            }
        }
    }
}
