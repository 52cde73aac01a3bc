/*
 * Starts external processes, waits for each to finish, and offers three variants that differ in
 * what they return. RunWithOutput returns the process's standard output as text. Run and RunOnPath
 * first require the path to exist as a file or directory and the command to be non-empty, then
 * return a bool. All three build the executable name and argument text from a.bn format strings,
 * log failures through Serilog instead of throwing, and dispose each process after use.
 */
namespace RemoteSupport.Mac.Processes {
    internal static class ProcessRunner {
        /// <summary>
        /// If starting or reading fails, the result is an empty string, since output keeps its
        /// initial value.
        /// </summary>
        internal static string RunWithOutput(string arguments, string command) {
            string output = string.Empty;
            try {
                using var process = new System.Diagnostics.Process() {
                    StartInfo = new System.Diagnostics.ProcessStartInfo() {
                        FileName = a.bn.놙놅(), Arguments = string.Format(a.bn.놙뇓(), command, arguments), UseShellExecute = false, RedirectStandardOutput = true
                    }
                };

                process.Start();

                // Output is read to the end before WaitForExit, so the child never blocks on a
                // full output pipe; trailing newline characters are cut, so "abc\n" becomes "abc".
                output = process.StandardOutput.ReadToEnd().TrimEnd(System.Environment.NewLine.ToCharArray());

                process.WaitForExit();
            }
            catch (System.Exception exception) {
                Serilog.Log.Error(exception, string.Format(a.bn.놙놽(), command, arguments));
            }
            return output;
        }

        /// <summary>
        /// Returns true once the process has exited, whatever its exit code; it returns false only
        /// when a check fails or an exception is caught.
        /// </summary>
        internal static bool Run(string path, string command, string arguments) {
            if (!System.IO.File.Exists(path) && !System.IO.Directory.Exists(path)) {
                Serilog.Log.Error(string.Format(a.bn.놙놓(), command, arguments, path));
                return false;
            }
            if (string.IsNullOrEmpty(command)) {
                Serilog.Log.Error(string.Format(a.bn.놙뇘(), command, arguments, path));
                return false;
            }
            try {
                using var process = new System.Diagnostics.Process() {
                    StartInfo = new System.Diagnostics.ProcessStartInfo() {
                        FileName = a.bn.놙놅(), Arguments = string.Format(a.bn.놙놈(), command, arguments, path), UseShellExecute = false
                    }
                };

                process.Start();

                process.WaitForExit();
            }
            catch (System.Exception exception) {
                Serilog.Log.Error(exception, string.Format(a.bn.놙놭(), command, arguments, path));
                return false;
            }
            return true;
        }

        internal static bool RunOnPath(string path, string command) {
            if (!System.IO.File.Exists(path) && !System.IO.Directory.Exists(path)) {
                Serilog.Log.Error(string.Format(a.bn.놙놱(), command, path));
                return false;
            }
            if (string.IsNullOrEmpty(command)) {
                Serilog.Log.Error(string.Format(a.bn.놙놊(), command, path));
                return false;
            }
            try {
                using var process = new System.Diagnostics.Process() {
                    StartInfo = new System.Diagnostics.ProcessStartInfo() {
                        FileName = a.bn.놙놅(), Arguments = string.Format(a.bn.놙놾(), command, path), UseShellExecute = false
                    }
                };

                process.Start();

                process.WaitForExit();

                // Unlike Run, a non-zero exit code makes this method return false.
                return process.ExitCode == 0;
            }
            catch (System.Exception exception) {
                Serilog.Log.Error(exception, string.Format(a.bn.놙녴(), command, path));
                return false;
            }
        }
    }
}
