using System;
using System.Diagnostics;
using System.IO;

namespace RemoteSupport.Mac.Tests
{
    /// <summary>
    /// Runs the program as a user would: its own process started through its Main, pointed at the service
    /// stand-in by the setting, with the console commands typed on its standard input.
    /// </summary>
    static class ProgramRun
    {
        public static string Start(CentralServer.Server server, string commands, params string[] args) =>
            Start(server, commands, null, args);

        /// <summary>The program's process, pointed at the service, with a home folder of its own.</summary>
        public static ProcessStartInfo StartInfo(CentralServer.Server server)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RemoteSupport.Mac.dll"));
            start.Environment["RS_API_BASEURL"] = server.BaseUrl;
            start.Environment["HOME"] = Directory.CreateTempSubdirectory("rs-home").FullName;
            return start;
        }

        public static string Start(CentralServer.Server server, string commands, Action<ProcessStartInfo> setUp, params string[] args)
        {
            var start = StartInfo(server);
            foreach (var arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            setUp?.Invoke(start);
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            if (!process.WaitForExit(60000))
            {
                process.Kill(true);
                throw new TimeoutException("The program did not end: " + output.Result + errors.Result);
            }
            return output.Result;
        }
    }
}
