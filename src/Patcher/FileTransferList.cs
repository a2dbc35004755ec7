using System.Collections.Generic;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// One file to transfer: where it comes from and where it goes.
    /// </summary>
    public class FileTransferItem
    {
        /// <summary>
        /// Source path or URL
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// Target path
        /// </summary>
        public string To { get; set; }
    }

    /// <summary>
    /// Files to transfer, enumerated in the order they were added.
    /// </summary>
    public class FileTransferList : List<FileTransferItem>
    {
        /// <summary>
        /// Adds a source/target pair to the end of the list
        /// </summary>
        public void AddFile(string from, string to)
        {
            Add(new FileTransferItem { From = from, To = to });
        }
    }
}
