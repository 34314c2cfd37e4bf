/*
 * Launches the magnifier as an external process registered with ProcessService under
 * ToolkitId.Magnifier. Enabled registers "Magnifier.exe" once, on its first read, and then keeps
 * returning that registration result. IsRuning and ExecuteCore use the same ID, and Start is given
 * an empty argument.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.Magnifier")]
    [VerbAttribute("Toolbox", "Magnifier")]
    class OpenMagnifierVerb : ToolboxVerb
    {
        bool isEnable;
        bool isRegisted;
        public OpenMagnifierVerb(VerbID id)
            : base(id)
        { }
        public override bool Enabled
        {
            get
            {
                // isRegisted stays true even when registration returns false, so a failed
                // registration is not retried on later reads.
                if (!isRegisted)
                {
                    isEnable = GetService().Register(ToolkitId.Magnifier, "Magnifier.exe");
                    isRegisted = true;
                }
                return isEnable;
            }
        }
        public override bool IsRuning(Object arg)
        {
            return GetService().IsRunning(ToolkitId.Magnifier);
        }
        protected override IAction ExecuteCore(Object arg)
        {
            GetService().Start(ToolkitId.Magnifier, string.Empty);
            return null;
        }

        private ProcessService GetService()
        {
            return Env.GetService<ProcessService>();
        }
    }
}
