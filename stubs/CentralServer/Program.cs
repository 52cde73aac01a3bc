// Stand-in for the maker's central web service: the command that runs it on its own.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CentralServer
{
    /// <summary>
    /// Usage: CentralServer [--port 5080] [--advertise-version X] [--installation GUID:KEY]. Prints the base URL and serves
    /// until Ctrl+C or SIGTERM; standard input is not read.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string? version = null;
            var installations = new System.Collections.Generic.Dictionary<Guid, string>();
            for (int i = 0; i < args.Length; i += 2)
            {
                switch (i + 1 < args.Length ? args[i] : null)
                {
                    case "--port" when int.TryParse(args[i + 1], out var value):
                        port = value;
                        break;
                    case "--advertise-version":
                        version = args[i + 1];
                        break;
                    case "--installation" when args[i + 1].Split(':', 2) is [var guid, var key] && Guid.TryParse(guid, out var id):
                        installations[id] = key;
                        break;
                    default:
                        Console.Error.WriteLine("Usage: CentralServer [--port 5080] [--advertise-version X] [--installation GUID:KEY]");
                        return 2;
                }
            }

            using var server = Server.Start(port);
            server.Log = Console.WriteLine;
            if (version != null)
                server.AdvertiseVersion(version);
            foreach (var (id, key) in installations)
                server.AddInstallation(id, key);
            using var stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = context => { context.Cancel = true; stop.Set(); };
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);
            Console.WriteLine($"Listening on {server.BaseUrl} (Ctrl+C to stop)");
            stop.Wait();
            return 0;
        }
    }
}
