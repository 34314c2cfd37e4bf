// Stands in for the BelraRio host program.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace BelraRio.Framework
{
    /// <summary>
    /// Starts the external tool programs that ship beside the host.
    /// </summary>
    public class ProcessService
    {
        #region Field

        private readonly Dictionary<ToolkitId, string> paths = new Dictionary<ToolkitId, string>();
        private readonly Dictionary<ToolkitId, Process> processes = new Dictionary<ToolkitId, Process>();

        #endregion

        #region Method

        public bool Register(ToolkitId id, string exe)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
            this.paths[id] = path;
            return File.Exists(path);
        }

        public void Start(ToolkitId id, string args)
        {
            this.processes[id] = Process.Start(this.paths[id], args);
        }

        public bool IsRunning(ToolkitId id)
        {
            Process process;
            return this.processes.TryGetValue(id, out process) && process != null && !process.HasExited;
        }

        #endregion
    }
}
