using System;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// A menu item that runs a verb.
    /// </summary>
    public class MenuVerbControl : MenuControl
    {
        public MenuVerbControl(string verbID)
        {
            this.VerbID = verbID;
        }

        /// <summary>
        /// The bare Id of the verb.
        /// </summary>
        public string VerbID { get; private set; }

        /// <summary>
        /// Raised after each click, with this item as sender, so subscribers can read VerbID.
        /// </summary>
        public event EventHandler Fired;

        /// <summary>
        /// The base click runs first, so Click handlers and commands come before Fired.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            this.OnFired(this, EventArgs.Empty);
        }

        private void OnFired(object sender, EventArgs e)
        {
            if (this.Fired != null)
            {
                this.Fired(sender, e);
            }
        }
    }
}
