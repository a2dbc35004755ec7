/*
 * Exercises the patcher against real files. Each test gets a fresh temporary folder as the current
 * directory and writes the XML, version and journal files it needs there. It then checks what the
 * config reader, the version comparison and the transactional copier return or leave on disk. The
 * version tests reach the location through a file URI to that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using L2DotNetLauncher.Patcher;
using Xunit;

// The copier works in the current directory, which the copier tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace L2DotNetLauncher.Tests
{
    public class PatcherTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Read before the constructor changes directory, so Dispose can put the process back where
        /// it was.
        /// </summary>
        private readonly string _previousFolder = Directory.GetCurrentDirectory();

        public PatcherTests()
        {
            Directory.CreateDirectory(_folder);
            Directory.SetCurrentDirectory(_folder);
        }

        public void Dispose()
        {
            // Leaves the folder before deleting it, so later tests do not start in a directory
            // that no longer exists.
            Directory.SetCurrentDirectory(_previousFolder);
            Directory.Delete(_folder, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(_folder, name);
            // Creating parent folders lets nested names such as server/release/Version.txt be
            // written directly; the full path is returned for use as a transfer source or target.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ConfigFileReaderGivesEachLocationsUrlByName()
        {
            // Two locations sit under PatcherLocations; the Path elements directly under
            // MacroExpansions become macros, including one with an empty Name, which is keyed by
            // the empty string.
            string path = WriteFile("PatcherConfig.xml",
                "<Root><MacroExpansions><PatcherLocations>" +
                "<Path><Name>Main</Name><Description>d</Description><Folder>http://a</Folder></Path>" +
                "<Path><Name>Mirror</Name><Description/><Folder>http://b</Folder></Path>" +
                "</PatcherLocations><Path><Name/><Folder>D:\\Other</Folder></Path>" +
                "<Path><Name>Game</Name><Folder>C:\\Game</Folder></Path></MacroExpansions></Root>");

            PatcherConfigSettings settings = ConfigFileReader.ParsePatcherConfigFile(path);

            Assert.Equal("http://a", settings.Locations.GetURL("Main"));
            Assert.Equal("http://b", settings.Locations.GetURL("Mirror"));
            Assert.Equal("C:\\Game", settings.Macros["Game"]);
            Assert.Equal("D:\\Other", settings.Macros[""]);
        }

        private VersionComparison.VersionComparisonResult CompareWithServer(VersionComparison comparison)
        {
            // The only location, Local, is a file URI to the test folder's server sub-folder, and
            // the document asks for version 1.0 in strain release, so the comparison looks under
            // server/release.
            PatcherConfigSettings settings = ConfigFileReader.ParsePatcherConfigFile(WriteFile("PatcherConfig.xml",
                "<Root><MacroExpansions><PatcherLocations><Path><Name>Local</Name><Folder>" + new Uri(_folder).AbsoluteUri +
                "/server</Folder></Path></PatcherLocations></MacroExpansions></Root>"));
            PatchingDocument document = new PatchingDocument { Version = "1.0", PatcherLocation = "Local", PatcherStrain = "release" };
            return comparison.AreTheVersionNumbersTheSame(settings, document);
        }

        [Fact]
        public void VersionComparisonReadsVersionTxt()
        {
            WriteFile("server/release/Version.txt", "1.0\n");
            Assert.Equal(VersionComparison.VersionComparisonResult.Same, CompareWithServer(new VersionComparison()));

            List<string> messages = new List<string>();
            EventHandler<StatusMessageEventArgs> listener = (sender, e) => messages.Add(e.Value);
            // Removed in finally because the singleton outlives the test; left attached, the
            // listener would keep collecting messages from later tests.
            StatusMessageOutput.Instance.StatusMessage += listener;
            WriteFile("server/release/Version.txt", "1.1\n");
            VersionComparison comparison = new VersionComparison();
            try
            {
                Assert.Equal(VersionComparison.VersionComparisonResult.Different, CompareWithServer(comparison));
            }
            finally
            {
                StatusMessageOutput.Instance.StatusMessage -= listener;
            }
            Assert.Contains("Server Version: 1.1", messages);
            Assert.Equal("1.1", comparison.RemoteVersion);
        }

        [Fact]
        public void VersionComparisonFallsBackToMiniVersionThenNotFound()
        {
            // With nothing under server the result is Not_Found; a miniversion.xml in the folder
            // named after the local version then gives Same.
            Assert.Equal(VersionComparison.VersionComparisonResult.Not_Found, CompareWithServer(new VersionComparison()));

            WriteFile("server/release/1.0/miniversion.xml", "<MiniVersion><Version>1.0</Version></MiniVersion>");
            Assert.Equal(VersionComparison.VersionComparisonResult.Same, CompareWithServer(new VersionComparison()));
        }

        [Fact]
        public void SafeFileCopyInstallsNewAndOverwrittenFilesAndCleansUp()
        {
            FileTransferList files = new FileTransferList();
            // a.txt goes into folders that do not exist yet and b.txt overwrites an existing file;
            // after success neither the journal nor the backup folder is left.
            files.AddFile(WriteFile("source/a.txt", "new a"), Path.Combine(_folder, "game", "data", "a.txt"));
            files.AddFile(WriteFile("source/b.txt", "new b"), WriteFile("b.txt", "old b"));

            new AtomicTransactionalFileCopier().SafeFileCopy(files);

            Assert.Equal("new a", File.ReadAllText(Path.Combine(_folder, "game", "data", "a.txt")));
            Assert.Equal("new b", File.ReadAllText("b.txt"));
            Assert.False(File.Exists("Journal.txt"));
            Assert.False(Directory.Exists("Backup"));
        }

        [Fact]
        public void SafeFileCopyRollsBackWhenTheLastFileFails()
        {
            FileTransferList files = new FileTransferList();
            files.AddFile(WriteFile("source/b.txt", "new b"), WriteFile("b.txt", "old b"));
            files.AddFile(WriteFile("source/a.txt", "new a"), Path.Combine(_folder, "game", "data", "a.txt"));
            // This source does not exist, so the copy fails after two files went in; the exception
            // reaches the caller, and afterwards b.txt holds its old text and the game folder made
            // for a.txt is gone.
            files.AddFile(Path.Combine(_folder, "source", "missing.txt"), Path.Combine(_folder, "game", "missing.txt"));

            Assert.Throws<FileNotFoundException>(() => new AtomicTransactionalFileCopier().SafeFileCopy(files));

            Assert.Equal("old b", File.ReadAllText("b.txt"));
            Assert.False(Directory.Exists(Path.Combine(_folder, "game")));
            Assert.False(File.Exists("Journal.txt"));
            Assert.False(Directory.Exists("Backup"));
        }

        [Fact]
        public void RecoverUndoesAJournalWithoutCommitSkippingRestoredLines()
        {
            WriteFile("x.txt", "x");
            WriteFile("y.txt", "y");
            // x.txt's entry has no starred copy, so x.txt is removed; the starred repeat of
            // y.txt's entry marks it as already restored, so y.txt is kept.
            File.WriteAllLines("Journal.txt", new[] { "C;src;x.txt", "C;src;y.txt", "*C;src;y.txt" });
            AtomicTransactionalFileCopier copier = new AtomicTransactionalFileCopier();

            Assert.True(copier.RecoveryRequired());
            copier.Recover();

            Assert.False(File.Exists("x.txt"));
            Assert.True(File.Exists("y.txt"));
            Assert.False(copier.RecoveryRequired());

            // A marker cut short by a crash during the last rollback matches no entry.
            WriteFile("x.txt", "x");
            // The starred line is cut short and matches no entry, so x.txt is still undone;
            // running Recover on a task with a 10-second wait makes a hang fail the test instead
            // of blocking the run.
            File.WriteAllLines("Journal.txt", new[] { "C;src;x.txt", "*C;src;x.t" });
            Assert.True(Task.Run(() => copier.Recover()).Wait(TimeSpan.FromSeconds(10)));
            Assert.False(File.Exists("x.txt"));
            Assert.False(copier.RecoveryRequired());
        }
    }
}
