using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using CALBETO.Visual.Components.Localization.Properties;

namespace CALBETO.Visual.Components.Util.IO
{
  /// <summary>
  /// Locks a folder that is in use, eg. prevent writing to folders that contain readonly files.
  /// </summary>
  public abstract class FolderLocker : IDisposable
  {
    #region Type declarations
    public enum EAccessMode
    {
      WriteAccess = 0,
      ReadAccess = 1
    }

    #region Read only handling
    /// <summary>
    /// Action that shall be done when the CPI is in use
    /// </summary>
    public enum EInUseAction
    {
      Stop = 0,
      Retry,
      OpenReadOnly,
    }
    #endregion
    #endregion

    public FolderLocker()
    {
    }

    // In the destructor, UnlockAllFolders() is called in case this hasn't been done before
    ~FolderLocker()
    {
      if (_lockedCpiFolders.Count > 0)
      {
        UnlockAllFolders();
      }
    }

    #region Write Access
    /// <summary>
    /// Locks the given folder for writing and adds it to the global list of locked CPI folders.
    /// IMPORTANT: The caller is responsible to call UnlockFolder(), when it is finished and not just when the locking fails!
    /// </summary>
    /// <param name="folder">The project folder which shall be locked.</param>
    /// <param name="description">A short description of the folder.</param>
    /// <returns>True if locking was successful, otherwise false.</returns>
    public bool LockFolderForWriting(string folder, string description)
    {
      return LockFolder(folder, description, EAccessMode.WriteAccess);
    }

    /// <summary>
    /// Locks the given folder for writing and adds it to the global list of locked CPI folders.
    /// IMPORTANT: The caller is responsible to call UnlockFolder(), when it is finished and not just when the locking fails!
    /// </summary>
    /// <param name="folder">The project folder which shall be locked.</param>
    /// <param name="description">A short description of the folder.</param>
    /// <param name="altLockFileName">If not null or empty, altLockFileName is used instead of "locked.txt" in folder</param>
    /// <returns>True if locking was successful, otherwise false.</returns>
    public bool LockFolderForWriting(string folder, string description, string altLockFileName)
    {
      return LockFolder(folder, description, EAccessMode.WriteAccess, altLockFileName);
    }

    /// <summary>
    /// Releases a write lock on a folder, locked before with LockFolderForWriting()
    /// </summary>
    public void ReleaseWriteLock(string folder)
    {
      UnlockFolder(folder, EAccessMode.WriteAccess);
    }

    /// <summary>
    /// Releases a write lock on a folder, locked before with LockFolderForWriting()
    /// </summary>
    public void ReleaseWriteLock(string folder, string altLockFileName)
    {
      UnlockFolder(folder, altLockFileName, EAccessMode.WriteAccess);
    }
    #endregion

    #region Read Access
    /// <summary>
    /// Locks the given folder for reading and adds it to the global list of locked CPI folders.
    /// IMPORTANT: The caller is responsible to call UnlockFolder(), when it is finished and not just when the locking fails!
    /// </summary>
    /// <param name="folder">The project folder which shall be locked for reading.</param>
    /// <param name="description">A short description of the folder.</param>
    public bool LockFolderForReading(string folder, string description)
    {
      return LockFolder(folder, description, EAccessMode.ReadAccess);
    }

    /// <summary>
    /// Locks the given folder and adds it to the global list of locked CPI folders.
    /// IMPORTANT: The caller is responsible to call UnlockFolder(), when it is finished and not just when the locking fails!
    /// </summary>
    /// <param name="folder">The project folder which shall be locked.</param>
    /// <param name="description">A short description of the folder.</param>
    /// <param name="altLockFileName">If not null or empty, altLockFileName is used instead of "locked.txt" in folder</param>
    /// <returns>True if locking was successful, otherwise false.</returns>
    public bool LockFolderForReading(string folder, string description, string altLockFileName)
    {
      return LockFolder(folder, description, EAccessMode.ReadAccess, altLockFileName);
    }

    /// <summary>
    /// Releases a read lock on a folder, locked before with LockFolderForReading()
    /// </summary>
    public void ReleaseReadLock(string folder)
    {
      UnlockFolder(folder, EAccessMode.ReadAccess);
    }

    /// <summary>
    /// Releases a read lock on a folder, locked before with LockFolderForReading()
    /// </summary>
    public void ReleaseReadLock(string folder, string altLockFileName)
    {
      UnlockFolder(folder, altLockFileName, EAccessMode.ReadAccess);
    }
    #endregion

    private bool LockFolder(string folder, string description, EAccessMode fileAccess)
    {
      return LockFolder(folder, description, fileAccess, null);
    }

    private bool LockFolder(string folder, string description, EAccessMode fileAccess, string altLockFileName)
    {
      _lockingStarted = true;

      // If the folder is already locked by this application everything is OK
      if (IsFolderLockedInternally(folder, altLockFileName, fileAccess, true))
      {
        return true;
      }

      FolderLockState state = DoLockFolder(folder, description, fileAccess, altLockFileName);

      if (state != null)
      {
        // Add it to the list of locked folders
        _lockedCpiFolders.Add(state);

        return true;
      }

      return false;
    }

    private FolderLockState DoLockFolder(string folder, string description, EAccessMode fileAccess, string altLockFileName)
    {
      try
      {
        FolderLockState state = new FolderLockState(altLockFileName);
        state.Folder = Path.GetFullPath(folder);

        bool done = false;
        do
        {
          FolderLockState.EFileAccessState res = state.Claim(fileAccess, description);
          switch (res)
          {
            case FolderLockState.EFileAccessState.noAccess:
              ShowErrorMessage(string.Format(Resources.Components_TXT_NoWriteAccessInFolder, 
                fileAccess, folder), Resources.Components_TXT_LoadingProject);
              return null;
            case FolderLockState.EFileAccessState.claimed:
            case FolderLockState.EFileAccessState.claimedForReading:
              done = true;
              break;
            case FolderLockState.EFileAccessState.inUse:
            default:
              {
                string m = string.Format(Resources.Components_TXT_ProjectInUse,
                  folder, state.User, state.PC, state.Since, state.AccessDescr);
                EInUseAction res2 = ShowYesNoMessage(m, Resources.Components_TXT_LoadingProject, state.User);
                switch (res2)
                {
                  case EInUseAction.OpenReadOnly:
                    state.ReadOnly = true;
                    done = true;
                    break;
                  case EInUseAction.Stop:
                    return null;
                }
              }
              break;
          }
        } while (!done);

        return state;
      }
      catch
      {
        return null;
      }
    }

    protected abstract void ShowErrorMessage(string message, string title);

    protected abstract EInUseAction ShowYesNoMessage(string message, string title, string userName);

    public string GetExternalUser(string folder, string altLockFileName, EAccessMode accessMode)
    {
      if (IsFolderLockedInternally(folder, altLockFileName, accessMode, false))
      {
        return string.Empty;
      }

      string user = Resources.Components_TXT_UnknownUser;

      FolderLockState fileState = new FolderLockState(altLockFileName);
      fileState.Folder = Path.GetFullPath(folder);
      // A lock that can be had now is held by nobody, whatever an old status file still says.
      if (fileState.IsLockFree(accessMode))
      {
        return string.Empty;
      }
      FolderLockState.EFileAccessState res = fileState.ReadStatusFile();
      switch (res)
      {
        case FolderLockState.EFileAccessState.noAccess:
          break;
        default:
          user = fileState.User;
          break;
      }

      return user;
    }

    private void UnlockFolder(string folder, EAccessMode fileAccess)
    {
      UnlockFolder(folder, null, fileAccess);
    }

    /// <summary>
    /// Unlocks a folder.
    /// </summary>
    /// <param name="folder">The project folder which shall be unlocked.</param>
    private void UnlockFolder(string folder, string altLockFileName, EAccessMode fileAccess)
    {
      string fullName = Path.GetFullPath(folder).ToLower();

      if (_lockedCpiFolders.Count == 0 && !_lockingStarted)
      {
        return;
      }
      
      FolderLockState state = null;

      foreach (FolderLockState s in _lockedCpiFolders)
      {
        if (s.Folder.ToLower() == fullName && s.UsesLockFile(altLockFileName))
        {
          if ((s.FolderAccessState == FolderLockState.EFileAccessState.claimed && fileAccess == EAccessMode.ReadAccess) ||
            (s.FolderAccessState == FolderLockState.EFileAccessState.claimedForReading && fileAccess == EAccessMode.WriteAccess))
          {
            if (fileAccess == EAccessMode.ReadAccess)
            {
              Trace.WriteLine("Call ReleaseWriteLock() to unlock write access!");
            }
            else
            {
              Trace.WriteLine("Call ReleaseReadLock() to unlock read access!");
            }
          }

          s.Release();
          state = s;
          break;
        }
      }

      if (state == null)
      {
        Trace.WriteLine("\nWARNING: Folder for unlocking not found. Did you miss calling LockFolder() before?");
        return;
      }

      _lockedCpiFolders.Remove(state);

      if (_lockedCpiFolders.Count == 0)
      {
        _lockingStarted = false;
      }
    }

    /// <summary>
    /// Called when the folder should be closed.
    /// </summary>
    public void UnlockAllFolders()
    {
      foreach (FolderLockState s in _lockedCpiFolders)
      {
        s.Release();
      }
      _lockedCpiFolders.Clear();
      _lockingStarted = false;
    }

    private bool IsFolderLockedInternally(string folder, string altLockFileName, EAccessMode fileAccess, bool isLocking)
    {
      string fullName = Path.GetFullPath(folder).ToLower();

      for (int i = 0; i < _lockedCpiFolders.Count; i++)
      {
        FolderLockState s = _lockedCpiFolders[i];
        if (s.Folder.ToLower() == fullName && s.UsesLockFile(altLockFileName))
        {
          // A folder opened read-only holds no lock, so locking it again tries a new claim.
          if (!isLocking || s.ReadOnly)
          {
            if (s.ReadOnly)
            {
              continue;
            }
            else
            {
              return true;
            }
          }

          if (s.FolderAccessState == FolderLockState.EFileAccessState.claimedForReading)
          {
            if (fileAccess == EAccessMode.WriteAccess)
            {
              Trace.WriteLine(string.Format("\nWARNING: Trying WRITE access to folder {0} locked for READ access! Call UnlockFolder() before locking the same folder again.", folder));
              return false;
            }  
          }
          else if (s.FolderAccessState == FolderLockState.EFileAccessState.claimed)
          {
            if (fileAccess == EAccessMode.ReadAccess)
            {
              Trace.WriteLine(string.Format("\nWARNING: Trying to access the same folder {0} for reading AND writing! Call UnlockFolder() before locking the same folder again.", folder));
            }
            else
            {
              Trace.WriteLine(string.Format("\nWARNING: Trying to access the same folder a second time {0} for writing!! Call UnlockFolder() before locking the same folder again.", folder));
            }
          }

          return true;
        }
      }
      
      return false;
    }

    /// <summary>
    /// Determines whether the given folder is already checked for writing.
    /// </summary>
    /// <param name="folder">The folder whose locking state shall be checked for writing.</param>
    public bool IsFolderLockedForWriting(string folder)
    {
      return IsFolderLockedForWriting(folder, null);
    }

    /// <summary>
    /// Determines whether the given folder is already checked for writing.
    /// </summary>
    /// <param name="folder">The folder whose locking state shall be checked for write access.</param>
    /// <param name="altLockFileName">If not null or empty, altLockFileName is used instead of "locked.txt" in folder</param>
    public bool IsFolderLockedForWriting(string folder, string altLockFileName)
    {
      string fullName = Path.GetFullPath(folder).ToLower();

      foreach (FolderLockState s in _lockedCpiFolders)
      {
        if (s.Folder.ToLower() == fullName && s.UsesLockFile(altLockFileName) && !s.ReadOnly)
        {
          return true;
        }
      }

      return false;
    }

    public bool IsFolderLockedByOtherUser(string folder, string altLockFileName, EAccessMode accessMode)
    {
      return !string.IsNullOrEmpty(GetExternalUser(folder, altLockFileName, accessMode));
    }

    List<FolderLockState> _lockedCpiFolders = new List<FolderLockState>();

    /// <summary>
    /// Indicates whether this FolderLocker object ever locked a folder to distiguish between a correct
    /// situation the case that the same folder is unlocked twice which indicates a bug.
    /// </summary>
    private bool _lockingStarted;

    #region IDisposable Members

    /// <summary>
    /// Releases all locked folders.
    /// </summary>
    public void Dispose()
    {
#if DEBUG
      if (_lockedCpiFolders.Count > 0)
      {
        Trace.WriteLine("FolderLocker: Folders should be unlocked before disposing!");
      }
#endif

      UnlockAllFolders();
    }

    #endregion
  }
}
