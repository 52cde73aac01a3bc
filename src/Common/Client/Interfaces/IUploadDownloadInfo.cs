namespace Common.Client.Interfaces
{
    /// <summary>
    /// Bytes sent and received so far.
    /// </summary>
    public interface IUploadDownloadInfo
    {
        long NbBytesUploaded { get; }
        long NbBytesDownloaded { get; }
    }
}
