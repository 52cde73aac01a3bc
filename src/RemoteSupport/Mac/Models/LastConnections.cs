using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// The remote IDs this computer connected to, the latest first, kept between runs in a file of
    /// the user's application data, one ID a line.
    /// </summary>
    public static class LastConnections
    {
        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "RemoteSupport", "LastConnections.txt");

        public static IEnumerable<string> GetLastConnections()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Where(line => line.Length > 0) : Enumerable.Empty<string>();
        }

        /// <summary>Puts the ID first; an ID already listed moves up instead of being repeated.</summary>
        public static void Add(string remoteId)
        {
            var connections = new[] { remoteId }.Concat(GetLastConnections().Where(id => id != remoteId)).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, connections);
        }
    }
}
