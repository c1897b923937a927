using System;
using System.IO;
using System.Text;

namespace CALBETO.Visual.Components.Util.IO
{
    /// <summary>
    /// FolderLockState - state, lock/unlock of a folder
    /// </summary>
    public class FolderLockState
    {
        private byte[] StringToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
            return encoding.GetBytes(str);
        }

        private string ByteArrayToString(byte[] bArr)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return (encoding.GetString(bArr));
        }

        // Current file status

        // _statusFileFolder - CPI folder, status file folder i.e. "CPI_DEF/"
        // _statusLockFileStream - status file FileStream handle
        // _statusPCName - computer's name which locate this file
        // _statusFileUser - user name which claim this file
        // _statusFileDateTime - claim time
        // _statusActionDescr - current file action descr 
        //
        // _statusMyActionDescr - my action desc 
        //
        private string _statusFileFolder = String.Empty;
        private FileStream _statusLockFileStream;
        private string _statusPCName = Environment.MachineName;
        private string _statusFileUser = Environment.UserName;
        /// <summary>
        /// Local time in a sortable form without fraction or zone. It holds construction time until
        /// a claim or read replaces it.
        /// </summary>
        private string _statusFileDateTime = DateTime.Now.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss");
        private string _statusActionDescr = String.Empty;
        private string _statusMyActionDescr = String.Empty;
        private const String StatusInfoFileName = "cpistatus.info";
        private const String StatusInfoLockFileName = "cpistatus.lock";
        /// <summary>
        /// null means the default lock file name is used.
        /// </summary>
        private string _altLockFileName = null;

        /// <summary>
        /// AltLockFileName
        /// </summary>
        public string AltLockFileName { get { return _altLockFileName; } }

        /// <summary>
        /// True when this state uses the given alternative lock file name; as in the constructor, a
        /// null or empty name means the default one.
        /// </summary>
        internal bool UsesLockFile(string altLockFileName)
        {
            return _altLockFileName == (String.IsNullOrEmpty(altLockFileName) ? null : altLockFileName);
        }

        internal enum EFileAccessState
        {
            claimed,           // CPI file claimed for writing
            claimedForReading, // CPI file claimed for reading
            inUse,             // CPI file in use by another user
            noAccess           // CPI file has no access
        };

        /// <summary>
        /// A null or empty name keeps the default lock file name.
        /// </summary>
        public FolderLockState(string altLockFileName)
        {
            ReadOnly = false;
            if (!String.IsNullOrEmpty(altLockFileName))
            {
                _altLockFileName = altLockFileName;
            };
        }

        public FolderLockState()
        {
            ReadOnly = false;
        }
        /// <summary>
        /// ReadOnly
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// User
        /// </summary>
        public string User { get { return _statusFileUser; } }

        /// <summary>
        /// PC
        /// </summary>
        public string PC { get { return _statusPCName; } }

        /// <summary>
        /// Since
        /// </summary>
        public string Since { get { return _statusFileDateTime; } }

        /// <summary>
        /// Folder
        /// </summary>
        public string Folder
        {
            get { return _statusFileFolder; }
            set { _statusFileFolder = value; }
        }

        /// <summary>
        /// AccessDescr
        /// </summary>
        public string AccessDescr
        {
            get { return _statusActionDescr; }
            set { _statusActionDescr = value; }
        }

        /// <summary>
        /// noAccess until a claim succeeds, so a state opened read-only holds no lock.
        /// </summary>
        internal EFileAccessState FolderAccessState { get; private set; } = EFileAccessState.noAccess;
        public string myAction { get { return _statusMyActionDescr; } set { _statusMyActionDescr = value; } }

        /// <summary>
        /// Holds the lock file open in _statusLockFileStream until Release. Readers share read
        /// access with each other. A writer opens with FileShare.None, so any other open fails.
        /// OpenOrCreate creates the lock file when it is missing. If the open throws, the status
        /// file is read to report the holder, giving inUse, or noAccess when it cannot be read.
        /// </summary>
        internal EFileAccessState Claim(FolderLocker.EAccessMode fileAccess, string description)
        {
            EFileAccessState retValue = EFileAccessState.noAccess;
            string LockFileName = StatusInfoLockFileName;
            if (!String.IsNullOrEmpty(_altLockFileName))
            {
                LockFileName = _altLockFileName;
            };

            String location = Path.Combine(_statusFileFolder, LockFileName);

            try //lck file shared
            {
                if (fileAccess == FolderLocker.EAccessMode.ReadAccess)
                {
                    _statusLockFileStream =
                        new FileStream(location, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
                }
                else
                {
                    _statusLockFileStream =
                        new FileStream(location, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                };

                // The status file is rewritten only after the lock stream is open; a failed write
                // lets the lock go again.
                retValue = UpdateStatusFile(fileAccess, description);
                if (retValue == EFileAccessState.noAccess)
                {
                    Release();
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                var stub = ex.Message;
                retValue = ReadStatusFile();
                // Always noAccess here, though ReadStatusFile has still refreshed User, PC, Since
                // and AccessDescr.
                retValue = EFileAccessState.noAccess;
            }
            catch (Exception ex)
            {
                var stub = ex.Message;
                retValue = ReadStatusFile();
            }

            return retValue;
        }

        /// <summary>
        /// Writes four UTF-16 lines: user, machine, timestamp and own action. FolderAccessState
        /// stays noAccess unless the write completes.
        /// </summary>
        private EFileAccessState UpdateStatusFile(FolderLocker.EAccessMode accessMode, string actionDescr)
        {
            EFileAccessState retState = EFileAccessState.noAccess;
            // Only an empty string keeps the previous action.
            if (actionDescr != String.Empty)
            {
                _statusMyActionDescr = actionDescr;
            }
            FolderAccessState = EFileAccessState.noAccess;
            try
            {
                // status file update
                _statusFileUser = Environment.UserName;
                _statusFileDateTime = DateTime.Now.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                _statusPCName = Environment.MachineName;

                String location = Path.Combine(_statusFileFolder, StatusInfoFileName);
                try //info file not sharable
                {
                    // FileMode.Create truncates any earlier holder's content.
                    FileStream _statusFileStream = new FileStream(location,
                                                                  FileMode.Create, FileAccess.ReadWrite);
                    StreamWriter sw = new StreamWriter(_statusFileStream, Encoding.Unicode);
                    sw.WriteLine(_statusFileUser);
                    sw.WriteLine(_statusPCName);
                    sw.WriteLine(_statusFileDateTime);
                    sw.WriteLine(_statusMyActionDescr);
                    sw.Flush();
                    sw.Close();


                    // ReadAccess gives claimedForReading; any other mode gives claimed.
                    retState = (accessMode == FolderLocker.EAccessMode.ReadAccess) ?
                        EFileAccessState.claimedForReading : EFileAccessState.claimed;
                    FolderAccessState = retState;
                }
                catch (Exception ex)
                {
                    var f = ex.Message;
                    retState = EFileAccessState.noAccess;
                };


            }
            catch (Exception ex)
            {
                var stub = ex.Message;
                retState = EFileAccessState.noAccess;
            }
            return retState;
        }


        /// <summary>
        /// True when nobody holds the lock file against the given access: the file is missing, or
        /// it opens now as Claim would open it. Nothing is written.
        /// </summary>
        internal bool IsLockFree(FolderLocker.EAccessMode fileAccess)
        {
            String location = Path.Combine(_statusFileFolder, _altLockFileName ?? StatusInfoLockFileName);
            bool reading = (fileAccess == FolderLocker.EAccessMode.ReadAccess);
            try
            {
                new FileStream(location, FileMode.Open, reading ? FileAccess.Read : FileAccess.Write,
                               reading ? FileShare.Read : FileShare.None).Close();
                return true;
            }
            catch (FileNotFoundException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the four lines in the order written. The fourth goes to AccessDescr, not myAction.
        /// A missing line yields null. Any successful read returns inUse; a missing or unreadable
        /// file returns noAccess.
        /// </summary>
        internal EFileAccessState ReadStatusFile()
        {
            try
            {
                EFileAccessState retValue = EFileAccessState.noAccess;
                String loc = Path.Combine(_statusFileFolder, StatusInfoFileName);
                FileStream _statusFileStream = new FileStream(loc,
                                                              FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(_statusFileStream, Encoding.Unicode);
                _statusFileUser = sr.ReadLine();
                _statusPCName = sr.ReadLine();
                _statusFileDateTime = sr.ReadLine();
                _statusActionDescr = sr.ReadLine();
                sr.Close();
                retValue = EFileAccessState.inUse;

                return retValue;
            }
            catch (Exception ex)
            {
                var stub = ex.Message;
                return EFileAccessState.noAccess;
            }
        }

        /// <summary>
        /// Closing the stream frees the lock for others; the lock file stays on disk. The stream is
        /// cleared even if Close throws, so calling again does nothing.
        /// </summary>
        public void Release()
        {
            try
            {
                if (_statusLockFileStream != null)
                {
                    _statusLockFileStream.Close();
                    _statusLockFileStream = null;
                };
            }
            catch (Exception ex)
            {
                var stub = ex.Message;
                _statusLockFileStream = null;
            };
        }

    } // class
} // namespace
