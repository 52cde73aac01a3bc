using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Client.Mac.Helpers
{
    /// <summary>
    /// Identifies this machine for the service: its machine id, or its host name when none can
    /// be read, optionally hashed with SHA-256.
    /// </summary>
    public class FingerprintHelperMac
    {
        private static readonly string[] MachineIdFiles = { "/etc/machine-id", "/var/lib/dbus/machine-id" };

        public string Get(bool hashed)
        {
            string fingerprint = ReadMachineId() ?? Environment.MachineName;
            if (!hashed)
                return fingerprint;
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(fingerprint))).ToLowerInvariant();
        }

        private static string ReadMachineId()
        {
            foreach (string file in MachineIdFiles)
            {
                try
                {
                    string id = File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
                    if (id.Length > 0)
                        return id;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return null;
        }
    }
}
