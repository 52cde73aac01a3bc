using System;
using System.IO;
using System.Linq;
using Common.Wrappers.ProcessWrapper;
using Serilog;

namespace RemoteSupport.Mac.Helpers
{
    /// <summary>
    /// The downloaded client disk image: mounts it and copies the application it holds.
    /// </summary>
    public static class DownloadedDmg
    {
        /// <summary>The mounted volume's folder name inside /Volumes; empty before a mount.</summary>
        public static string VolumePath { get; private set; } = string.Empty;

        /// <summary>
        /// Mounts the disk image without showing it in the Finder. mountedPath is the volume's
        /// mount point, read from the tool's output (the line naming a folder in /Volumes).
        /// </summary>
        public static bool ClientDmgMount(string dmgPath, out string mountedPath)
        {
            mountedPath = string.Empty;
            if (!ProcessWrapper.Run(Strings._usr_bin_hdiutil, $"attach -nobrowse -noautoopen \"{dmgPath}\"", out string output))
            {
                Log.Error("Mounting {DmgPath} failed: {Output}", dmgPath, output);
                return false;
            }
            string volumesPrefix = Strings.VolumesFolderPath + "/";
            string line = output.Split('\n').LastOrDefault(l => l.Contains(volumesPrefix));
            if (line == null)
            {
                Log.Error("Mounting {DmgPath} gave no volume: {Output}", dmgPath, output);
                return false;
            }
            mountedPath = line.Substring(line.IndexOf(volumesPrefix, StringComparison.Ordinal)).Trim();
            VolumePath = Path.GetFileName(mountedPath);
            return true;
        }

        /// <summary>
        /// Copies the first application bundle found in sourceFolder to destinationPath (the
        /// copy's own path, e.g. ~/Apps/Name.app), replacing what is there.
        /// </summary>
        public static bool CopyFilesApp(string sourceFolder, string destinationPath, out string error)
        {
            error = string.Empty;
            try
            {
                string app = Directory.Exists(sourceFolder) ? Directory.EnumerateDirectories(sourceFolder, "*" + Strings.AppBundleExtension).FirstOrDefault() : null;
                if (app == null)
                {
                    error = $"No application found in {sourceFolder}";
                    Log.Error("No application found in {SourceFolder}", sourceFolder);
                    return false;
                }
                if (Directory.Exists(destinationPath))
                {
                    Directory.Delete(destinationPath, true);
                }
                CopyFolder(app, destinationPath);
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                Log.Error(e, "Copying the application from {SourceFolder} to {DestinationPath} failed", sourceFolder, destinationPath);
                return false;
            }
        }

        private static void CopyFolder(string source, string destination)
        {
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(destination, Path.GetFileName(folder)));
            }
        }
    }
}
