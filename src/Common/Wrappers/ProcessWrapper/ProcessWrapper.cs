using System;
using System.Diagnostics;
using Serilog;

namespace Common.Wrappers.ProcessWrapper
{
    /// <summary>
    /// Runs a command line tool to its end.
    /// </summary>
    public static class ProcessWrapper
    {
        /// <summary>
        /// True when the tool ran and exited with code 0. output holds what it wrote (standard
        /// output, then standard error), or the reason it could not be started.
        /// </summary>
        public static bool Run(string fileName, string arguments, out string output)
        {
            try
            {
                using var process = new Process
                {
                    StartInfo = new ProcessStartInfo(fileName, arguments)
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    }
                };
                process.Start();
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                Log.Debug("{FileName} {Arguments} exited with {ExitCode}", fileName, arguments, process.ExitCode);
                return process.ExitCode == 0;
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not run {FileName} {Arguments}", fileName, arguments);
                output = e.Message;
                return false;
            }
        }
    }
}
