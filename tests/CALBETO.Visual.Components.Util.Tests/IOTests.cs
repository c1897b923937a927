/*
 * Tests temp-file naming, folder creation and deletion, the folder- and file-level temporary
 * backups, and FolderLocker's read and write locks. Each test works in its own TempFolder, removed
 * on dispose. Locking runs through TestLocker, which records each message shown to the user and
 * answers the yes/no question as the test sets it, so several lockers in one process can act as
 * rival users. The lock is visible on disk as cpistatus.lock beside cpistatus.info.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CALBETO.Visual.Components.Localization.Properties;
using CALBETO.Visual.Components.Util.IO;
using Xunit;
using IOCommon = CALBETO.Visual.Components.Util.IO.Common;

namespace CALBETO.Visual.Components.Util.Tests
{
    /// <summary>
    /// A temp folder of the test's own, deleted afterwards.
    /// </summary>
    public class TempFolder : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format makes the folder name unique per instance, so parallel tests never
        /// share a folder.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "util-tests-" + Guid.NewGuid().ToString("N"));

        public TempFolder() { Directory.CreateDirectory(Path); }

        /// <summary>
        /// Writes the text to a file of that name inside the folder and returns its full path,
        /// which tests then use as a file or as a parent path.
        /// </summary>
        public string File(string name, string content)
        {
            string file = System.IO.Path.Combine(Path, name);
            System.IO.File.WriteAllText(file, content);
            return file;
        }

        /// <summary>
        /// Deletes recursively, so subfolders and backups made by a test go too.
        /// </summary>
        public void Dispose() { Directory.Delete(Path, true); }
    }

    public class IOTests
    {
        [Fact]
        public void TempNamesAndFolders()
        {
            // The name lands in a CALBETO subfolder of the system temp path named after the first
            // argument; the folder is created but the file is not.
            string temp = IOCommon.GetTempFileNameAndPath("util-tests", ".tmp");
            Assert.Equal(Path.Combine(Path.GetTempPath(), "CALBETO", "util-tests"), Path.GetDirectoryName(temp));
            Assert.EndsWith(".tmp", temp);
            Assert.False(File.Exists(temp));
            Assert.True(Directory.Exists(Path.GetDirectoryName(temp)));

            using (var dir = new TempFolder())
            {
                // Three missing levels are made in one call, and success leaves the error text
                // empty.
                string nested = Path.Combine(dir.Path, "a", "b", "c");
                string error;
                Assert.True(IOCommon.TryCreateFolder(nested, out error));
                Assert.True(Directory.Exists(nested));
                Assert.Equal(string.Empty, error);

                // A path below an existing file cannot become a folder, so the call fails and the
                // error is the resource text formatted with that path.
                string underFile = Path.Combine(dir.File("plain.txt", "x"), "sub");
                Assert.False(IOCommon.TryCreateFolder(underFile, out error));
                Assert.Equal(string.Format(Resources.Components_ERR_FolderCreationFailed, underFile), error);

                // Only files directly in the folder are removed; the nested a/b/c folders survive
                // until TryDeleteFolder takes a with everything under it.
                Assert.True(IOCommon.TryDeleteFiles(dir.Path));
                Assert.Empty(Directory.GetFiles(dir.Path));
                Assert.True(Directory.Exists(nested));
                IOCommon.TryDeleteFolder(Path.Combine(dir.Path, "a"));
                Assert.False(Directory.Exists(Path.Combine(dir.Path, "a")));
            }
        }

        [Fact]
        public void FolderBackupIsRestoredAndDeleted()
        {
            using (var dir = new TempFolder())
            {
                string xml = dir.File("model.xml", "old");
                string txt = dir.File("notes.txt", "old");
                string[] dirs = { dir.Path };
                // Only files with a listed extension are copied into a bak subfolder, so model.xml
                // is backed up and notes.txt is not.
                Backup.CreateTemporaryBackup(dirs, new[] { ".xml" });
                Assert.True(File.Exists(Path.Combine(dir.Path, "bak", "model.xml")));
                Assert.False(File.Exists(Path.Combine(dir.Path, "bak", "notes.txt")));

                File.WriteAllText(xml, "new");
                File.WriteAllText(txt, "new");
                // Restoring copies the saved model.xml back over the changed one, leaves notes.txt
                // as changed, and removes bak.
                Backup.RestoreFromTemporaryBackup(dirs);
                Assert.Equal("old", File.ReadAllText(xml));
                Assert.Equal("new", File.ReadAllText(txt));
                Assert.False(Directory.Exists(Path.Combine(dir.Path, "bak")));

                // A null extension list backs up every file, here both.
                Backup.CreateTemporaryBackup(dirs, null);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(dir.Path, "bak")).Length);
                Backup.DeleteTemporaryBackup(dirs);
                Assert.False(Directory.Exists(Path.Combine(dir.Path, "bak")));
            }
        }

        [Fact]
        public void FileBackupIsRestoredAndDeleted()
        {
            using (var dir = new TempFolder())
            {
                string file = dir.File("model.xml", "old");
                string[] files = { "model.xml" };
                // With true the original stays in place; the restore brings back "old" and leaves
                // no file with the $$$ suffix.
                Backup.CreateTemporaryBackup(dir.Path, files, true);
                File.WriteAllText(file, "new");
                Backup.RestoreFromTemporaryBackup(dir.Path, files);
                Assert.Equal("old", File.ReadAllText(file));
                Assert.False(File.Exists(file + "$$$"));

                // With false the original is moved aside under its name plus $$$, and deleting the
                // backup leaves the folder empty.
                Backup.CreateTemporaryBackup(dir.Path, files, false);
                Assert.False(File.Exists(file));
                Assert.True(File.Exists(file + "$$$"));
                Backup.DeleteTemporaryBackup(dir.Path, files);
                Assert.Empty(Directory.GetFiles(dir.Path));
            }
        }

        /// <summary>
        /// The caller's part of a folder locker: records the messages and answers as told.
        /// </summary>
        private class TestLocker : FolderLocker
        {
            public readonly List<string> Messages = new List<string>();
            public EInUseAction Answer = EInUseAction.Stop;
            /// <summary>
            /// Runs just before the answer is returned, so a test can change the other locker's
            /// state between the question and a retry.
            /// </summary>
            public Action BeforeAnswer;

            protected override void ShowErrorMessage(string message, string title)
            {
                Messages.Add(title + ": " + message);
            }

            protected override EInUseAction ShowYesNoMessage(string message, string title, string userName)
            {
                Messages.Add(title + ": " + message);
                if (BeforeAnswer != null)
                    BeforeAnswer();
                return Answer;
            }
        }

        [Fact]
        public void WriteLockIsRefusedToOthersUntilReleased()
        {
            using (var dir = new TempFolder())
            using (var first = new TestLocker())
            using (var second = new TestLocker())
            {
                string folder = dir.Path;
                // The first lock on a free folder succeeds without asking the user and creates
                // both status files.
                Assert.True(first.LockFolderForWriting(folder, "editing"));
                Assert.True(first.IsFolderLockedForWriting(folder));
                Assert.Empty(first.Messages);
                Assert.True(File.Exists(Path.Combine(folder, "cpistatus.lock")));
                Assert.True(File.Exists(Path.Combine(folder, "cpistatus.info")));

                // The rival is refused after one question whose text names the holder's user and
                // purpose. Both lockers run as the same OS user, so the holder counts as another
                // user only when seen from the second locker.
                Assert.False(second.LockFolderForWriting(folder, "second"));
                string asked = Assert.Single(second.Messages);
                Assert.StartsWith(Resources.Components_TXT_LoadingProject + ": ", asked);
                Assert.Contains(Environment.UserName, asked);
                Assert.Contains("editing", asked);
                Assert.Equal(Environment.UserName, second.GetExternalUser(folder, null, FolderLocker.EAccessMode.WriteAccess));
                Assert.True(second.IsFolderLockedByOtherUser(folder, null, FolderLocker.EAccessMode.WriteAccess));
                Assert.False(first.IsFolderLockedByOtherUser(folder, null, FolderLocker.EAccessMode.WriteAccess));

                // Answering OpenReadOnly makes the call return true without taking the lock.
                second.Answer = FolderLocker.EInUseAction.OpenReadOnly;
                Assert.True(second.LockFolderForWriting(folder, "second"));
                Assert.False(second.IsFolderLockedForWriting(folder));
                // Opened read-only holds no lock: asking for it again asks the user again.
                second.Answer = FolderLocker.EInUseAction.Stop;
                Assert.False(second.LockFolderForWriting(folder, "second"));
                // Three questions so far: the first refusal, the read-only answer and this stop.
                Assert.Equal(3, second.Messages.Count);
                second.ReleaseWriteLock(folder);

                // Retry after the first has let go gives the second write access.
                second.Answer = FolderLocker.EInUseAction.Retry;
                // The first locker lets go while the second is being asked, so the retry that
                // follows finds the folder free and takes the lock.
                second.BeforeAnswer = () => first.ReleaseWriteLock(folder);
                Assert.True(second.LockFolderForWriting(folder, "second"));
                Assert.True(second.IsFolderLockedForWriting(folder));
                Assert.False(first.IsFolderLockedForWriting(folder));
                // The status file still names the last holder, but the lock is gone.
                second.ReleaseWriteLock(folder);
                Assert.False(first.IsFolderLockedByOtherUser(folder, null, FolderLocker.EAccessMode.WriteAccess));

                // An empty alternative name is the default lock file, and releases it too.
                second.Answer = FolderLocker.EInUseAction.Stop;
                second.BeforeAnswer = null;
                Assert.True(first.LockFolderForWriting(folder, "first", ""));
                first.ReleaseWriteLock(folder, "");
                Assert.True(second.LockFolderForWriting(folder, "second"));
            }
        }

        [Fact]
        public void ReadersShareAndKeepWritersOut()
        {
            using (var dir = new TempFolder())
            using (var reader1 = new TestLocker())
            using (var reader2 = new TestLocker())
            using (var writer = new TestLocker())
            {
                // Read locks do not exclude each other, but any one of them keeps the writer out
                // after a single question.
                Assert.True(reader1.LockFolderForReading(dir.Path, "reading"));
                Assert.True(reader2.LockFolderForReading(dir.Path, "reading"));
                Assert.False(writer.LockFolderForWriting(dir.Path, "writing"));
                Assert.Single(writer.Messages);

                // Both ways of releasing, one folder or all folders of a locker, free the folder
                // for the writer.
                reader1.ReleaseReadLock(dir.Path);
                reader2.UnlockAllFolders();
                Assert.True(writer.LockFolderForWriting(dir.Path, "writing"));
            }
        }

        [Fact]
        public void UnknownUserAndMissingFolder()
        {
            using (var dir = new TempFolder())
            using (var locker = new TestLocker())
            {
                // With no status files nobody holds the folder, so no user is named.
                Assert.Equal(string.Empty, locker.GetExternalUser(dir.Path, null, FolderLocker.EAccessMode.WriteAccess));
                // A lock file held open with no sharing and no status file beside it is reported
                // as held by an unknown user.
                using (new FileStream(Path.Combine(dir.Path, "cpistatus.lock"), FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    Assert.Equal(Resources.Components_TXT_UnknownUser, locker.GetExternalUser(dir.Path, null, FolderLocker.EAccessMode.WriteAccess));
                }

                // A status file that cannot be written lets the lock file go again.
                Directory.CreateDirectory(Path.Combine(dir.Path, "cpistatus.info"));
                // A folder named cpistatus.info blocks the status file, so locking fails; opening
                // the lock file with no sharing afterwards only works because the locker closed it
                // again.
                Assert.False(locker.LockFolderForWriting(dir.Path, "writing"));
                new FileStream(Path.Combine(dir.Path, "cpistatus.lock"), FileMode.Open, FileAccess.Write, FileShare.None).Close();
                locker.Messages.Clear();

                string missing = Path.Combine(dir.Path, "missing");
                // A missing folder fails with a single message formatted with the access mode and
                // the path.
                Assert.False(locker.LockFolderForWriting(missing, "writing"));
                Assert.Equal(Resources.Components_TXT_LoadingProject + ": " +
                    string.Format(Resources.Components_TXT_NoWriteAccessInFolder, FolderLocker.EAccessMode.WriteAccess, missing),
                    Assert.Single(locker.Messages));
            }
        }
    }
}
