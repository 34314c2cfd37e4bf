/*
 * Launches the screen recorder as an external process under ToolkitId.ScreenRecord, registering
 * "ScreenRecord.exe" on the first read of Enabled and caching that result. IsRuning queries the
 * process state for the same ID.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Verbs.Toolbox.ScreenRecord")]
    [VerbAttribute("Toolbox", "ScreenRecord")]
    class ScreenRecordVerb : ToolboxVerb
    {
        bool isEnable;
        bool isRegisted;
        public ScreenRecordVerb(VerbID id)
            : base(id)
        { }
        public override bool Enabled
        {
            get
            {
                if (!isRegisted)
                {
                    isEnable = GetService().Register(ToolkitId.ScreenRecord, "ScreenRecord.exe");
                    isRegisted = true;
                }
                return isEnable;
            }
        }
        public override bool IsRuning(Object arg)
        {
            return GetService().IsRunning(ToolkitId.ScreenRecord);
        }
        protected override IAction ExecuteCore(Object arg)
        {
            // The toolbox UI's Alignment, converted with ToString, is passed to the process as its
            // argument string; it is taken from the UI service of the toolbox service.
            IToolboxUIService service = GetWorkService<IToolboxService>().GetService<IToolboxUIService>();
            GetService().Start(ToolkitId.ScreenRecord, service.Alignment.ToString());
            return null;
        }
        private ProcessService GetService()
        {
            return Env.GetService<ProcessService>();
        }
    }
}
