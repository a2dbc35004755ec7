using System;
using System.Windows.Forms;
using CALRIRIX.GeneralFunctionLibrary.Logger;
using L2DotNetLauncher.Patcher;

namespace L2DotNetLauncher
{
    static class Program
    {
        /// <summary>
        /// Read from the working folder, as the install journal is.
        /// </summary>
        private const string PatcherConfigFile = "PatcherConfig.xml";
        private const string PatchingDocumentFile = "PatchingDocument.xml";

        /// <summary>
        /// Recovers an interrupted install, checks the version against the patch server, then runs
        /// the instrument download popup until the process is ended.
        /// </summary>
        [STAThread]
        static void Main()
        {
            StatusMessageOutput.Instance.StatusMessage += (sender, e) => Logger.Log(LogLevel.INFO, e.Value);

            AtomicTransactionalFileCopier copier = new AtomicTransactionalFileCopier();
            if (copier.RecoveryRequired())
            {
                copier.Recover();
                Logger.Log(LogLevel.INFO, "Launcher - Rolled back an interrupted install");
            }

            PatcherConfigSettings settings = ConfigFileReader.ParsePatcherConfigFile(PatcherConfigFile);
            PatchingDocument document = PatchingDocument.ParsePatchingDocumentFile(PatchingDocumentFile);
            VersionComparison comparison = new VersionComparison();
            VersionComparison.VersionComparisonResult result = comparison.AreTheVersionNumbersTheSame(settings, document);
            Logger.Log(LogLevel.INFO, "Launcher - Version check: " + result + " (local " + comparison.LocalVersion + ", server " + comparison.RemoteVersion + ")");

            // No main form: the popup shows itself while a download is slow and hides when it is done.
            using (new InstrumentDownload())
            {
                Application.Run();
            }
        }
    }
}
