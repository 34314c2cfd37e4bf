/*
 * Starts the full-screen shade by fetching the plug-in registered as "Global.FullScreenShade" from
 * the app plug-in service and calling Startup with the toolbox window. Enabled is always true.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
     [AddIn("Verbs.Workshop.FullScreenShade")]
    [VerbAttribute("Workshop", "FullScreenShade")]   
    class ShadeVerb : ToolboxVerb
    {
        public ShadeVerb(VerbID id)
            : base(id)
        { }

        public override bool Enabled
        {
            get { return true; }
        }

        protected override IAction ExecuteCore(object arg)
        {
            IToolboxUIService ui = GetSpareService<IToolboxUIService>();
            IAppPlugInService plug = GetWorkService<IAppPlugInService>();
            IAppPlugIn shade= plug.Get("Global.FullScreenShade");
            shade.Startup(ui.Window);
            return null;
        }
    }
}
