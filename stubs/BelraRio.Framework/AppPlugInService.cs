// Stands in for the BelraRio host program.
using System.Collections.Generic;

namespace BelraRio.Framework
{
    /// <summary>
    /// Hands out the host's plug-ins: spotlight, screen capture and full-screen shade.
    /// </summary>
    public class AppPlugInService : IAppPlugInService
    {
        #region Field

        private readonly Dictionary<string, IAppPlugIn> plugIns = new Dictionary<string, IAppPlugIn>();

        #endregion

        #region Constructor

        public AppPlugInService()
        {
            this.plugIns.Add("Global.Spotlight", new AppPlugIn());
            this.plugIns.Add("Global.ScreenCapture", new AppPlugIn());
            this.plugIns.Add("Global.FullScreenShade", new AppPlugIn());
        }

        #endregion

        #region IAppPlugInService

        public IAppPlugIn Get(string id)
        {
            IAppPlugIn plugIn;
            this.plugIns.TryGetValue(id, out plugIn);
            return plugIn;
        }

        #endregion
    }

    /// <summary>
    /// A plain plug-in: Startup records its arguments and marks it active.
    /// </summary>
    public class AppPlugIn : IAppPlugIn
    {
        public bool IsActived { get; private set; }

        public object[] Arguments { get; private set; }

        public void Startup(params object[] args)
        {
            this.Arguments = args;
            this.IsActived = true;
        }
    }
}
