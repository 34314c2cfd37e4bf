/*
 * Launches the handwriting tool as an external process through ProcessService under
 * ToolkitId.HandWrite. The first read of Enabled registers "Recognizing.exe" with that ID and
 * caches the result, so later reads return the stored flag without registering again. IsRuning
 * asks the process service about the same ID.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [VerbAttribute("Toolbox", "OpenHandWrite")]
    [AddIn("Verbs.Toolbox.OpenHandWrite")]
    class OpenHandWriteVerb : ToolboxVerb
    {
        bool isRegisted;
        bool isEnable;
        public OpenHandWriteVerb(VerbID id)
            :base(id)
        { }
        public override bool Enabled
        {
            get
            {
                if (!isRegisted)
                {
                    isEnable = GetService().Register(ToolkitId.HandWrite, "Recognizing.exe");
                    isRegisted = true;
                }
                return isEnable;
            }
        }
        public override bool IsRuning(Object arg)
        {
            return  GetService().IsRunning(ToolkitId.HandWrite);
        }
        /// <summary>
        /// ProcessService is resolved from Env on each call instead of being kept in a field.
        /// </summary>
        private ProcessService GetService()
        {
            return Env.GetService<ProcessService>();
        }
        protected override IAction ExecuteCore(object arg)
        {
            GetService().Start(ToolkitId.HandWrite, string.Empty);
            return null;
        }
    }
}
