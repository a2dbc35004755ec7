using System;
using System.Collections.Generic;
using System.IO;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// Installs a list of files as one unit. Every step is first written to a journal (Journal.txt)
    /// so an interrupted install can be undone, even after a crash. Overwritten files are kept in a
    /// Backup folder. Both paths are relative, so they resolve against the process's current
    /// working directory.
    /// </summary>
    public class AtomicTransactionalFileCopier
    {
        static readonly string journalName = "Journal.txt";
        static readonly string backupDirName = "Backup";
        static readonly string commitTag = "COMMIT";
        static readonly string restoredIndicator = "*";
        static readonly char fieldDelimeter = ';';
        static readonly string directoryTag = "D";
        static readonly string fileOverwriteTag = "O";
        static readonly string fileCopyTag = "C";

        public void SafeFileCopy(FileTransferList files)
        {
            try
            {
                // Any exception in copying or committing goes to Recover. Recover sees no COMMIT
                // as the last line and rolls back. The exception is then rethrown, so the caller
                // is told the install failed.
                CopyFiles(files, journalName);
                // COMMIT is appended only after every file has been copied. Recover treats it as
                // the only sign that the install finished.
                Commit(journalName);
                // Backups are deleted only after the commit, so until then a rollback can still
                // restore every overwritten file.
                CleanUp(journalName);
            }
            catch
            {
                Recover();
                throw;
            }
        }

        /// <summary>
        /// Call once on launcher startup
        /// </summary>
        public bool RecoveryRequired()
        {
            // The journal exists only from the first write until CleanUp. Finding it at startup
            // means an install or rollback was interrupted.
            return File.Exists(journalName);
        }

        /// <summary>
        /// Call once on launcher startup
        /// </summary>
        public void Recover()
        {
            try
            {
                Recover(journalName);
                // If rollback or cleanup throws, the journal is left on disk and the next startup
                // tries again.
                CleanUp(journalName);
            }
            catch { }
        }

        /// <summary>
        /// Copies files and builds the rollback journal
        /// </summary>
        private void CopyFiles(FileTransferList files, string journalName)
        {
            bool isOverwrite = false;
            string backupFilename = string.Empty;
            string filePath;
            string[] directoryStructure;
            string pathSegment;

            foreach (FileTransferItem item in files)
            {
                OutputStatusMessage("Installing: " + Path.GetFileName(item.To));

                isOverwrite = false;
                backupFilename = string.Empty;

                if (File.Exists(item.To))
                {
                    isOverwrite = true;
                    // A GUID gives each backup a unique name, so files with the same name from
                    // different folders cannot clash inside Backup.
                    backupFilename = Guid.NewGuid().ToString();
                }

                filePath = Path.GetDirectoryName(item.To);

                if (!Directory.Exists(filePath))
                {
                    // slower but safer--go through the folder structure looking for the new files directory,
                    // and, if it does not exist, ensure the file copy left a journal entry for the creation if I need to undo it
                    pathSegment = string.Empty;
                    // For example, C:\Game\System splits into C:, Game and System. The loop then
                    // builds C:\, then C:\Game\, then C:\Game\System\. Missing levels are
                    // journaled outermost first, so a reverse rollback removes the innermost
                    // first.
                    directoryStructure = filePath.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

                    foreach (string segment in directoryStructure)
                    {
                        pathSegment += segment + Path.DirectorySeparatorChar;
                        if (!Directory.Exists(pathSegment))
                        {
                            // The entry is written before the directory is created. A crash
                            // between the two leaves an entry whose directory is missing, and
                            // rollback skips it.
                            WriteToJournal(journalName, directoryTag + fieldDelimeter + pathSegment);
                            Directory.CreateDirectory(pathSegment);
                        }
                    }
                }

                // Really important to set up the journal BEFORE actually doing anything
                WriteToJournal(journalName, (isOverwrite ? fileOverwriteTag : fileCopyTag) + fieldDelimeter + item.From + fieldDelimeter + item.To + (isOverwrite ? fieldDelimeter + backupFilename : string.Empty));

                if (isOverwrite)
                {
                    if (!Directory.Exists(backupDirName))
                        Directory.CreateDirectory(backupDirName);

                    // The backup must be complete before the target is overwritten, because an O
                    // entry is restored from this copy.
                    File.Copy(item.To, backupDirName + Path.DirectorySeparatorChar + backupFilename, true);
                }

                // We are finally ready to do some actual work
                File.Copy(item.From, item.To, true);
            }
        }

        /// <summary>
        /// Write a single string to a file
        /// </summary>
        private void WriteToJournal(string journalName, string line)
        {
            // The journal is opened and closed for each line, so each entry is flushed before the
            // next file operation starts.
            using (StreamWriter Journal = new StreamWriter(journalName, true))
            {
                Journal.WriteLine(line);
            }
        }

        private void Commit(string journalName)
        {
            WriteToJournal(journalName, commitTag);
        }

        /// <summary>
        /// Delete everything produced by the RecoverableCopy component
        /// </summary>
        private static void CleanUp(string journalName)
        {
            if (Directory.Exists(backupDirName))
            {
                Directory.Delete(backupDirName, true);
            }

            // The journal is deleted last. If cleanup is interrupted, the journal remains and
            // recovery runs again.
            File.Delete(journalName);
        }

        /// <summary>
        /// Revert the installation, using the journal
        /// </summary>
        private void Rollback(string journalName)
        {
            // Rollback the transaction
            List<string> completedTransactions = new List<string>();
            // Lines starting with * record entries already undone by an earlier, interrupted
            // rollback pass.
            List<string> restoredLines = new List<string>();
            using (StreamReader Journal = new StreamReader(journalName))
            {
                string line = null;
                while ((line = Journal.ReadLine()) != null)
                {
                    // Keep track of transactions in progress so we don't roll them back
                    // This is of limited value due to the coarse granularity of the rollback (per file instead of per transaction)
                    // Ideally, we would handle the rollback not from the transaction level, rather at the command level--<tempdata, filecopy, filecopy, filecopy, filecopy, filecopy>
                    if (line.StartsWith(restoredIndicator))
                    {
                        restoredLines.Add(line);
                    }
                    else
                    {
                        completedTransactions.Add(line);
                    }
                }
            }

            // Rollback walks the original entries from the newest back to the oldest.
            int lastCompletedTransaction = completedTransactions.Count - 1;

            // Check to see if we didn't rollback anything already. 
            // This could happen if we crash in the middle of a rollback OR a transaction was in progress
            if (restoredLines.Count > 0)
            {
                int restoreIndex = 0;

                // We found some lines that have an * prepended to them, check to make sure they're a subset 
                // of the completed transactions--transactions committed and their child commands
                while (restoreIndex < restoredLines.Count && lastCompletedTransaction > -1)
                {
                    // Restored markers were appended in reverse order, so the first * line matches
                    // the newest entry. Each match skips one entry that is already undone; the first
                    // mismatch, such as a marker cut short by a crash, ends the skipping and the
                    // rollback starts again from that entry.
                    if (restoredLines[restoreIndex].EndsWith(completedTransactions[lastCompletedTransaction]))
                    {
                        // we found a line that's been rolled back, bump pointer
                        lastCompletedTransaction--;
                        restoreIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Ideally everything, including the rollback is atomic and transactional--in case of permission issues or user interruptions
            while (lastCompletedTransaction > -1)
            {
                string line = completedTransactions[lastCompletedTransaction];
                string[] command = line.Split(new char[] { fieldDelimeter });
                // Lines that match no branch, such as COMMIT, are still marked as restored so they
                // are skipped next time.
                if (command.Length == 4 && command[0] == fileOverwriteTag)
                {
                    // Restore the original file
                    if (File.Exists(backupDirName + Path.DirectorySeparatorChar + command[3]))
                    {
                        File.Copy(backupDirName + Path.DirectorySeparatorChar + command[3], command[2], true);
                    }
                }
                else if (command.Length == 3 && command[0] == fileCopyTag)
                {
                    // Delete the new file
                    if (File.Exists(command[2]))
                    {
                        File.Delete(command[2]);
                    }
                }
                else if (command.Length == 2 && command[0] == directoryTag)
                {
                    // Get rid of a directory
                    if (Directory.Exists(command[1]))
                    {
                        // This is a non-recursive delete, so it throws if the directory still
                        // holds anything.
                        Directory.Delete(command[1]);
                    }
                }

                // Write a new journal entry so we know where to start if this rollback doesn't completely 
                // finish on the first pass (power interruption, etc.)
                WriteToJournal(journalName, restoredIndicator + completedTransactions[lastCompletedTransaction]);

                // Onto the next one
                lastCompletedTransaction--;
            }
        }

        /// <summary>
        /// Recover from a crash, if necessary
        /// </summary>
        private void Recover(string journalName)
        {
            if (!File.Exists(journalName)) return;

            string lastLine = GetLastLineOfJournal(journalName);

            // If the last line of the journal isn't a commit, a crash occurred in the middle of a transaction,
            // so unwind it.
            if (lastLine != commitTag)
            {
                // An empty journal gives an empty last line and is also rolled back.
                Rollback(journalName);
            }
        }

        private static string GetLastLineOfJournal(string journalName)
        {
            string lastLine = string.Empty;
            using (StreamReader Journal = new StreamReader(journalName))
            {
                string line = Journal.ReadLine();
                while (line != null)
                {
                    lastLine = line;
                    line = Journal.ReadLine();
                }
            }
            return lastLine;
        }


        /// <summary>
        /// Handles the outputting of status information, so that the applet can be told
        /// what the update is actually doing.
        /// </summary>
        private void OutputStatusMessage(string theMsg)
        {
            StatusMessageOutput.Instance.OutputStatusMessage(theMsg);
        }
    }
}
