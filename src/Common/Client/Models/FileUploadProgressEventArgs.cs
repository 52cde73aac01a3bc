using System;

namespace Common.Client.Models
{
    /// <summary>
    /// How far an upload has come, in percent of all the bytes to send.
    /// </summary>
    public class FileUploadProgressEventArgs : EventArgs
    {
        public double Percentage { get; set; }
    }
}
