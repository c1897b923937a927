/*
 * File-system helpers: a unique temp file path under a fixed folder in the user's temp directory,
 * creating and deleting folder trees, and deleting the files in one folder. The bool overload of
 * TryCreateFolder wraps the void one and turns any exception into a localized message.
 */
using System;
using System.Diagnostics;
using System.IO;
using CALBETO.Visual.Components.Localization.Properties;


namespace CALBETO.Visual.Components.Util.IO
{
    public static class Common
    {
        /// <summary>
        /// Creates the CALBETO temp folder and then subPath below it as needed. Returns a path made
        /// of a new GUID in its 32-digit form plus extension; the extension is appended as given,
        /// so it needs its own dot. Only the path is returned; no file is created.
        /// </summary>
        public static string GetTempFileNameAndPath(string subPath, string extension)
        {
            var folder = Path.Combine(Path.GetTempPath(), "CALBETO");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            folder = Path.Combine(folder, subPath);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string temp;
            temp = Path.Combine(folder,Guid.NewGuid().ToString("N")+extension);
            if (File.Exists(temp))
            {
                File.Delete(temp);
            }

            return temp;
        }

        // Try to create a folder structure
        public static void TryCreateFolder(string folder)
        {
            if (System.IO.Directory.Exists(folder))
                return;

            // Walks from the full path up through its parents until one exists, then creates the
            // missing levels below it in order. Example: for C:\a\b\c with only C:\a present, c
            // and b are stripped, C:\a is found at level 1, and b and then c are created under it.
            folder = Path.GetFullPath(folder);

            // Split in levels: Path, Filename
            char[] separator = new char[] { '\\', '/' };
            string[] levels = folder.Split(separator);

            for (int iLevel = (levels.Length - 1); iLevel >= 0; iLevel--)
            {
                string sLevel = levels[iLevel];
                // Removing the separator left by the previous Substring lets Directory.Exists test
                // the bare parent path.
                folder = folder.TrimEnd(separator);

                if (System.IO.Directory.Exists(folder))
                {
                    if (iLevel >= (levels.Length - 1))
                        break;
                    // Create folder
                    string path = folder;
                    for (int iCreate = iLevel + 1; iCreate < levels.Length; iCreate++)
                    {
                        path = Path.Combine(path, levels[iCreate]);
                        if (!System.IO.Directory.Exists(path))
                        {
                            System.IO.Directory.CreateDirectory(path);
                        }
                    }
                    // Folder created, return
                    return;
                }
                folder = folder.Substring(0, folder.Length - sLevel.Length);
            }
        }

        // Try to create a folder structure
        public static bool TryCreateFolder(string folder, out string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {
                // Any exception from folder creation, such as an invalid path or missing rights,
                // returns false; the message inserts folder into the localized resource text.
                TryCreateFolder(folder);
            }
            catch
            {
                errorMsg = string.Format(Resources.Components_ERR_FolderCreationFailed, folder);
                return false;
            }
            return true;
        }

        // Try to delete a folder structure
        public static void TryDeleteFolder(string folder)
        {
            // Deletes the children first and then the folder itself, recursively; exceptions from
            // Directory.Delete are not caught.
            if (!System.IO.Directory.Exists(folder))
                return;
            
            // Check Subordinate folders first:
            string[] subfolders = System.IO.Directory.GetDirectories(folder);
            foreach (string subfolder in subfolders)
            {
                TryDeleteFolder(subfolder);
            }

            // One subordinate folder or all subordinates deleted: Try delete this folder
            if (System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        // Try to delete all files in a folder
        // Returns TRUE when all files are deleted
        public static bool TryDeleteFiles(string folder)
        {
            // Deletes only the files directly in folder, not those in subfolders. A failed delete
            // is traced and the loop continues, so later files are still tried. A missing folder
            // counts as success.
            bool result = true;

            if (!System.IO.Directory.Exists(folder))
                return result;

            string[] files = System.IO.Directory.GetFiles(folder);
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                    result = false;
                    Trace.WriteLine(String.Format("Deleting file {0} failed!", file));
                }
            }
            return result;
        }
    }
}
