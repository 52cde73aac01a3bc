using System;
using System.Diagnostics;
using Serilog;

namespace 놆
{
    /// <summary>
    /// Lets the application that started the update quit before this one works on the
    /// application bundles.
    /// </summary>
    public static class PreviousVersion
    {
        /// <summary>
        /// Waits at most the given number of seconds for the process UpdateProgressViewController.ProcessId
        /// to exit; returns at once when no such process is set or running.
        /// </summary>
        public static void WaitForExit(int seconds)
        {
            int processId = UpdateProgressViewController.ProcessId;
            if (processId <= 0 || processId == Environment.ProcessId)
            {
                return;
            }
            try
            {
                using var process = Process.GetProcessById(processId);
                if (!process.WaitForExit(seconds * 1000))
                {
                    Log.Warning("Process {ProcessId} is still running after {Seconds} seconds", processId, seconds);
                }
            }
            catch (ArgumentException)
            {
                // The process has already exited.
            }
        }
    }
}
