/*
 * Keeps temporary backups in two separate ways. Whole directories are copied into a "bak"
 * subfolder, and listed files are copied or renamed to a sibling with a "$$$" suffix. For each
 * way, call Create before a risky change, then Restore to bring the saved files back or Delete to
 * discard them. The two ways share no state, so each Restore only sees backups made by the
 * matching Create.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CALBETO.Visual.Components.Util.IO
{
  public static class Backup
  {
    /// <summary>
    /// Luodaan tmp-backup tiedostoista
    /// </summary>
    /// <param name="directories"></param>
    public static void CreateTemporaryBackup(String[] directories, string[] fileExtensions)
    {
      foreach (String directory in directories)
      {
        // An existing bak folder is deleted with its contents first, so each call replaces an
        // earlier backup rather than merging with it.
        String destinationDirectory = Path.Combine(directory, "bak");

        // Tyhjennetään, jos on
        if (Directory.Exists(destinationDirectory)) Directory.Delete(destinationDirectory, true);

        // Luodaan
        Directory.CreateDirectory(destinationDirectory);

        // Only top-level files are listed; subdirectories, including bak itself, are not copied.
        String[] files = Directory.GetFiles(directory);
        foreach (String filename in files)
        {
          bool processFile = false;
          // A null extension list copies every file; otherwise extensions are compared
          // case-sensitively with Path.GetExtension output, so entries need the leading dot, e.g.
          // ".xml".
          if (fileExtensions == null) processFile = true;
          else
          {
            String fileExtension = Path.GetExtension(filename);
            foreach (String allowedExtension in fileExtensions)
            {
              if (fileExtension == allowedExtension)
              {
                processFile = true;
                break;
              };
            }
          }

          if (processFile)
          {
            String fileName = Path.GetFileName(filename);
            String dest = Path.Combine(destinationDirectory, fileName);

            File.Copy(filename, dest, true);
          }
        }
      }
    }

    public static void DeleteTemporaryBackup(String[] directories)
    {
      foreach (String directory in directories)
      {
        String destinationDirectory = Path.Combine(directory, "bak");
        if (Directory.Exists(destinationDirectory)) Directory.Delete(destinationDirectory, true);
      }

    }

    public static void RestoreFromTemporaryBackup(String[] directories)
    {
      foreach (String directory in directories)
      {
        String destinationDirectory = Path.Combine(directory, "bak");

        if (Directory.Exists(destinationDirectory))
        {
          String[] files = Directory.GetFiles(destinationDirectory);
          foreach (String filename in files)
          {
            String fileName = Path.GetFileName(filename);
            String dest = Path.Combine(directory, fileName);

            // Saved files overwrite the current ones; files created after the backup are left in
            // place.
            File.Copy(filename, dest, true);
          }
          // The bak folder is removed after restoring, so a second Restore does nothing.
          Directory.Delete(destinationDirectory, true);
        }
      }
    }

    /// <summary>
    /// Appended after the whole file name, e.g. data.xml is kept as data.xml$$$.
    /// </summary>
    private const string TMPFILE_Postfix = ("$$$");

    public static void CreateTemporaryBackup(String path, IEnumerable<String> files, bool createAsCopy)
    {
      foreach (String file in files)
      {
        String fileName = Path.GetFileName(file);
        // Only the file name of each entry is kept and joined to path, so any directory part of an
        // entry is ignored.
        String tmpFile = Path.GetFullPath(Path.Combine(path, fileName));
        String tmpFileName = tmpFile + TMPFILE_Postfix;

        // An old backup is deleted first, because File.Copy and File.Move here fail when the
        // target already exists.
        if (File.Exists(tmpFileName))
        {
          File.Delete(tmpFileName);
        }

        if (File.Exists(tmpFile))
        {
          // With createAsCopy false the original is moved away and stays absent until restored; a
          // file that does not exist is skipped.
          if (createAsCopy) File.Copy(tmpFile, tmpFileName);
          else File.Move(tmpFile, tmpFileName);
        }
      }
    }

    public static void RestoreFromTemporaryBackup(String path, IEnumerable<String> files)
    {
      foreach (String file in files)
      {
        String fileName = Path.GetFileName(file);
        String tmpFile = Path.GetFullPath(Path.Combine(path, fileName));
        String tmpFileName = tmpFile + TMPFILE_Postfix;

        if (File.Exists(tmpFileName))
        {
          // The current file is deleted because File.Move cannot overwrite it; the backup then
          // takes its place and no longer exists.
          if (File.Exists(tmpFile))
          {
            File.Delete(tmpFile);
          }

          File.Move(tmpFileName, tmpFile);
        }
      }
    }

    public static void DeleteTemporaryBackup(String path, IEnumerable<String> files)
    {
      foreach (String file in files)
      {
        String fileName = Path.GetFileName(file);
        String tmpFile = Path.GetFullPath(Path.Combine(path, fileName));
        String tmpFileName = tmpFile + TMPFILE_Postfix;

        if (File.Exists(tmpFileName))
        {
          File.Delete(tmpFileName);
        }
      }
    }
  }
}
