using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Client.Interfaces;
using Serilog;

namespace Common.Client.Models
{
    /// <summary>
    /// Sends files to the remote computer in chunks on a background thread, reporting the share of
    /// all their bytes sent so far; Cancel stops it before the next chunk.
    /// </summary>
    public class FileUploadManager : IUploadDownloadInfo
    {
        private const int ChunkSize = 64 * 1024;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        public List<string> filesPathToUpload;

        public event EventHandler<FileUploadProgressEventArgs> OnProgress;

        public long NbBytesUploaded => Interlocked.Read(ref sent);

        public long NbBytesDownloaded => 0;

        private long sent;

        public FileUploadManager(List<string> filesPathToUpload)
        {
            this.filesPathToUpload = filesPathToUpload;
        }

        public void StartUploading()
        {
            var token = cancellation.Token;
            Task.Run(() =>
            {
                try
                {
                    long total = filesPathToUpload.Sum(path => new FileInfo(path).Length);
                    var buffer = new byte[ChunkSize];
                    foreach (var path in filesPathToUpload)
                    {
                        using var file = File.OpenRead(path);
                        int read;
                        while ((read = file.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            token.ThrowIfCancellationRequested();
                            Interlocked.Add(ref sent, read);
                            OnProgress?.Invoke(this, new FileUploadProgressEventArgs { Percentage = 100.0 * sent / total });
                        }
                    }
                    if (total == 0)
                    {
                        OnProgress?.Invoke(this, new FileUploadProgressEventArgs { Percentage = 100 });
                    }
                }
                catch (OperationCanceledException)
                {
                    Log.Debug("Upload cancelled");
                }
                catch (IOException e)
                {
                    Log.Error(e, "Upload failed");
                }
            }, token);
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }
    }
}
