/*
 * Decides whether the version deployed on the server matches the local patch document's version,
 * and blocks the caller until it has an answer. AreTheVersionNumbersTheSame builds the deployment
 * URL, downloads Version.txt to a temp file and compares its first line. If that download reports
 * errors, it falls back to fetching miniversion.xml from a folder named after the local version.
 * Both completion handlers write the shared areTheSame field, and the caller waits on theEvent,
 * which only the Version.txt handler sets.
 */
using System;
using System.IO;
using System.Threading;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// Used to compare our version number with what's on the new version of our patch
    /// </summary>
    internal class VersionComparison
    {
        /// <summary>
        /// Represents how the 2 version numbers compared in <see cref="AreTheVersionNumbersTheSame"/>
        /// </summary>
        public enum VersionComparisonResult
        {
            /// <summary>
            /// The version number wasn't found
            /// </summary>
            Not_Found,
            /// <summary>
            /// Version numbers match
            /// </summary>
            Same,
            /// <summary>
            /// Version numbers differ
            /// </summary>
            Different,
        }

        /// <summary>
        /// Starts unsignaled, so the wait in AreTheVersionNumbersTheSame blocks until the
        /// Version.txt completion handler calls Set; as an AutoResetEvent it resets itself after
        /// releasing that wait.
        /// </summary>
        private AutoResetEvent theEvent = new AutoResetEvent(false);

        /// <summary>
        /// Result shared with the completion handlers; it stays Not_Found when neither handler
        /// records a comparison.
        /// </summary>
        VersionComparisonResult areTheSame = VersionComparisonResult.Not_Found;

        private void OutputStatusMessage(string theMsg)
        {
            StatusMessageOutput.Instance.OutputStatusMessage(theMsg);
        }

        /// <summary>
        /// Only the Version.txt path fills these; the fallback compares versions without setting
        /// them, so they keep their previous values.
        /// </summary>
        string remoteVersion = string.Empty;
        string localVersion = string.Empty;

        public string RemoteVersion
        {
            set { remoteVersion = value; }
            get { return remoteVersion; }
        }

        public string LocalVersion
        {
            set { localVersion = value; }
            get { return localVersion; }
        }

        /// <summary>
        /// Compares the version number on the configured server with the supplied patch.
        /// Hits the version.txt on the version number.
        /// </summary>
        /// <param name="theConfigSettings">
        /// <see cref="PatcherConfigSettings"/>
        /// </param>
        /// <param name="localPatchFile">
        /// Patch instructions. 
        /// <see cref="PatchingDocument"/>
        /// </param>
        public VersionComparisonResult AreTheVersionNumbersTheSame(PatcherConfigSettings theConfigSettings, PatchingDocument localPatchFile)
        {
            // A non-empty strain becomes a path segment: with strain live the URL is the
            // location's base plus /live/, otherwise the base plus a single slash.
            string urlOfDeployment = theConfigSettings.Locations.GetURL(localPatchFile.PatcherLocation) + ((!string.IsNullOrEmpty(localPatchFile.PatcherStrain)) ? "/" + localPatchFile.PatcherStrain + "/" : "/");

            // GetTempFileName creates an empty, uniquely named file and returns its path; the
            // fallback reuses the same path as its download target.
            string downloadedPatchFilePath = Path.GetTempFileName();

            FileTransferList theFileList = new FileTransferList();
            // Appending //Version.txt after the trailing slash gives base/live///Version.txt; the
            // separators are passed through as written.
            theFileList.AddFile(urlOfDeployment + "//Version.txt", downloadedPatchFilePath);
            FileDownloader theDownloader = new FileDownloader();

            theDownloader.DownloadComplete += new EventHandler<FileDownloaderCompleteEventArgs>(delegate(object sender, FileDownloaderCompleteEventArgs downloadArgs)
            {
                if (!downloadArgs.Errors)
                {
                    string versionNumber = string.Empty;

                    using (TextReader reader = new StreamReader(downloadedPatchFilePath))
                    {
                        // Only the first line is read; for an empty file ReadLine returns null,
                        // which compares as Different against any non-null local version.
                        versionNumber = reader.ReadLine();
                    }

                    OutputStatusMessage("Server Version: " + versionNumber);

                    // Plain ordinal string equality, so 1.0 against 1.00, or a difference in
                    // whitespace, counts as Different.
                    if (versionNumber == localPatchFile.Version)
                    {
                        areTheSame = VersionComparisonResult.Same;
                    }
                    else
                    {
                        areTheSame = VersionComparisonResult.Different;
                    }

                    remoteVersion = versionNumber;
                    localVersion = localPatchFile.Version;
                }
                else
                {
                    // When the download reports errors, the handler tries the miniversion.xml
                    // layout, which may write areTheSame.
                    GetVersionNumberUsingOldDeploymentSystem(urlOfDeployment, downloadedPatchFilePath, localPatchFile);
                }

                File.Delete(downloadedPatchFilePath);

                // Set runs after the result and temp file are handled, so the caller reads
                // areTheSame only once this handler has reached its end.
                theEvent.Set();
            });
            theDownloader.GetFiles(theFileList);

            // WaitAll without a timeout waits until the completion handler calls Set.
            WaitHandle.WaitAll(new WaitHandle[] { theEvent });

            return areTheSame;
        }

        private void GetVersionNumberUsingOldDeploymentSystem(string urlOfDeployment, string downloadedPatchFilePath, PatchingDocument localPatchFile)
        {
            FileTransferList theFileList = new FileTransferList();
            // Looks for the file in a folder named after the local version, for example
            // base/live///1.2//miniversion.xml for version 1.2.
            theFileList.AddFile(urlOfDeployment + "//" + localPatchFile.Version + "//miniversion.xml", downloadedPatchFilePath);
            FileDownloader theDownloader = new FileDownloader();

            theDownloader.DownloadComplete += new EventHandler<FileDownloaderCompleteEventArgs>(delegate(object sender, FileDownloaderCompleteEventArgs downloadArgs)
            {
                // If this download also reports errors, areTheSame is left unchanged.
                if (!downloadArgs.Errors)
                {
                    MiniVersionDoc theMiniVersion = MiniVersionParser.ParseMiniVersionFile(downloadedPatchFilePath);

                    // Compares the parsed document's Version using the same string equality as the
                    // Version.txt path.
                    if (theMiniVersion.Version == localPatchFile.Version)
                    {
                        areTheSame = VersionComparisonResult.Same;
                    }
                    else
                    {
                        areTheSame = VersionComparisonResult.Different;
                    }
                }
            });

            theDownloader.GetFiles(theFileList);
        }
    }
}
