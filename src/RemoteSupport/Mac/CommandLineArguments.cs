using System;
using System.Linq;
using Serilog;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Options the program is started with:
    /// --update-checked          the update check already ran (skip it);
    /// --update                  run the update of an installed copy;
    /// --wait-for-pid N          the process to wait for before updating;
    /// --destination PATH        where the updated application goes;
    /// --oem                     customization mode;
    /// --lite                    open the small sharing window.
    /// Unknown arguments are ignored.
    /// </summary>
    public class CommandLineArguments
    {
        /// <summary>The options of this process.</summary>
        public static CommandLineArguments Arguments { get; set; } = Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());

        public bool UpdateChecked { get; private set; }
        public bool IsUpdate { get; private set; }
        public int WaitForPid { get; private set; }
        public string UpdateDestinationFolder { get; private set; } = string.Empty;
        public bool IsOem { get; private set; }
        public bool ForceLiteMode { get; private set; }

        public static CommandLineArguments Parse(string[] args)
        {
            var arguments = new CommandLineArguments();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--update-checked":
                        arguments.UpdateChecked = true;
                        break;
                    case "--update":
                        arguments.IsUpdate = true;
                        break;
                    case "--wait-for-pid" when i + 1 < args.Length:
                        if (int.TryParse(args[++i], out int pid))
                            arguments.WaitForPid = pid;
                        else
                            Log.Warning("Ignoring --wait-for-pid {Value}: not a process id", args[i]);
                        break;
                    case "--destination" when i + 1 < args.Length:
                        arguments.UpdateDestinationFolder = args[++i];
                        break;
                    case "--oem":
                        arguments.IsOem = true;
                        break;
                    case "--lite":
                        arguments.ForceLiteMode = true;
                        break;
                }
            }
            return arguments;
        }
    }
}
