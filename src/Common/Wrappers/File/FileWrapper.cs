using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.Wrappers.File
{
    /// <summary>
    /// Extended attributes of files and folders, as UTF-8 text.
    /// </summary>
    public static class FileWrapper
    {
        /// <summary>The attribute's value, or null when the path or the attribute does not exist.</summary>
        public static string ReadAttribute(string path, string name)
        {
            long size = getxattr(path, name, null, UIntPtr.Zero).ToInt64();
            if (size < 0)
            {
                return null;
            }
            var value = new byte[size];
            size = getxattr(path, name, value, (UIntPtr)value.Length).ToInt64();
            return size < 0 ? null : Encoding.UTF8.GetString(value, 0, (int)size);
        }

        /// <summary>Creates or replaces the attribute; false when the file system refuses it.</summary>
        public static bool SetAttribute(string path, string name, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            return setxattr(path, name, bytes, (UIntPtr)bytes.Length, 0) == 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr getxattr(string path, string name, byte[] value, UIntPtr size);

        [DllImport("libc", SetLastError = true)]
        private static extern int setxattr(string path, string name, byte[] value, UIntPtr size, int flags);
    }
}
