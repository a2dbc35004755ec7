using System;
using System.Net;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// Carries the outcome of a <see cref="FileDownloader.GetFiles"/> call.
    /// </summary>
    public class FileDownloaderCompleteEventArgs : EventArgs
    {
        public FileDownloaderCompleteEventArgs(bool errors)
        {
            Errors = errors;
        }

        /// <summary>
        /// True when at least one file could not be downloaded
        /// </summary>
        public bool Errors { get; private set; }
    }

    /// <summary>
    /// Downloads each item of a <see cref="FileTransferList"/> from its From URL (http or file) to its To path.
    /// </summary>
    public class FileDownloader
    {
        /// <summary>
        /// Raised once per <see cref="GetFiles"/> call, on the calling thread, before it returns.
        /// </summary>
        public event EventHandler<FileDownloaderCompleteEventArgs> DownloadComplete;

        /// <summary>
        /// Downloads every item; a failed item does not stop the others.
        /// </summary>
        public void GetFiles(FileTransferList files)
        {
            bool errors = false;
            using (WebClient client = new WebClient())
            {
                foreach (FileTransferItem item in files)
                {
                    try
                    {
                        client.DownloadFile(item.From, item.To);
                    }
                    catch (Exception)
                    {
                        errors = true;
                    }
                }
            }

            EventHandler<FileDownloaderCompleteEventArgs> handler = DownloadComplete;
            if (handler != null)
            {
                handler(this, new FileDownloaderCompleteEventArgs(errors));
            }
        }
    }
}
