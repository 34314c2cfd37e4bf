// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's licence check. The stand-in holds no licence: it is ready and refuses every product and feature.
    /// </summary>
    public class CertificationService : ICertificationService
    {
        public bool IsReady
        {
            get { return true; }
        }

        /// <summary>
        /// Raised when the licence changes; the stand-in's never does.
        /// </summary>
        public event EventHandler Updated
        {
            add { }
            remove { }
        }

        public bool IsValid(string product, string feature)
        {
            return false;
        }
    }
}
