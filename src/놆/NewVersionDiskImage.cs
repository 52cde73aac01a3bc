using System.IO;
using Common.Wrappers.ProcessWrapper;
using RemoteSupport.Mac;
using RemoteSupport.Mac.Helpers;

namespace 놆
{
    /// <summary>
    /// Unmounts the disk image the new version came in.
    /// </summary>
    public static class NewVersionDiskImage
    {
        /// <summary>
        /// Detaches the volume mounted by DownloadedDmg; true when there is none. output holds
        /// what the tool wrote.
        /// </summary>
        public static bool Unmount(out string output)
        {
            output = string.Empty;
            if (string.IsNullOrEmpty(DownloadedDmg.VolumePath))
            {
                return true;
            }
            string volume = Path.Combine(Strings.VolumesFolderPath, DownloadedDmg.VolumePath);
            return ProcessWrapper.Run(Strings._usr_bin_hdiutil, $"detach \"{volume}\"", out output);
        }
    }
}
