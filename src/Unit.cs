using System;
using System.Globalization;
using System.Linq;
using CALBETO.Visual.Components.Localization.Properties;

namespace CALBETO.Visual.Components.Util
{
    public class Unit
    {
        /// <summary>
        /// Factor that converts a value in the given unit to metre, square metre or cubic metre.
        /// Each area or volume factor is the length factor squared or cubed, e.g. foot2 = 0.3048² =
        /// 0.09290304.
        /// </summary>
        public static double Scale(EUnit u)
        {
            switch (u)
            {
                case EUnit.mm: return 0.001;
                case EUnit.mm2: return 1e-06;
                case EUnit.mm3: return 1e-09;
                case EUnit.cm: return 0.01;
                case EUnit.cm2: return 0.0001;
                case EUnit.cm3: return 1e-06;
                case EUnit.dm: return 0.1;
                case EUnit.dm2: return 0.01;
                case EUnit.dm3: return 0.001;
                case EUnit.m: return 1;
                case EUnit.m2: return 1;
                case EUnit.m3: return 1;
                case EUnit.km: return 1000;
                case EUnit.km2: return 1e+06;
                case EUnit.km3: return 1e+09;
                case EUnit.inch: return 0.0254;
                case EUnit.inch2: return 0.00064516;
                case EUnit.inch3: return 1.6387064e-05;
                case EUnit.foot: return 0.3048;
                case EUnit.foot2: return 0.09290304;
                case EUnit.foot3: return 0.028316846592;
                case EUnit.yard: return 0.9144;
                case EUnit.yard2: return 0.83612736;
                case EUnit.yard3: return 0.764554857984;
                case EUnit.mile: return 1609.344;
                case EUnit.mile2: return 2.589988110336e+06;
                case EUnit.mile3: return 4.16818182544058e+09;
                // Unmapped units return 0, so any multiplication silently yields zero.
                default: return 0;
            }
        }

        public static double Scale(string u)
        {
            var unit = ToUnit(u);
            // Compared against the enum's default value, not against EUnit.unknown. A parse that
            // falls back to unknown passes this check unless unknown is the default, and then
            // Scale returns 0.
            if (unit == default(EUnit))
            {
                throw new Exception(string.Format(Resources.Components_TXT_ConversionOfUnitFailed, u));
            }
            else
            {
                return Scale(unit);
            }
        }

        public static string ToString(EUnit u)
        {
            return u.ToString();
        }

        public static EUnit ToUnit(string str)
        {
            if (str == null || str.Length == 0) return EUnit.unknown;

            EUnit unit = EUnit.unknown;
            try
            {
                // Case-insensitive parse. Invalid text is swallowed and leaves unknown.
                unit = (EUnit)Enum.Parse(typeof(EUnit), str, true);
            }
            catch
            {
            }

            return unit;
        }

        [Obsolete("This method is obsolete; Use property UnitsCount instead!!")]
        public static int CountUnits() { return UnitsCount; }
        /// <summary>
        /// A fixed constant, not derived from the enum.
        /// </summary>
        public static int UnitsCount
        {
            get { return 40; }
        }
    }

    public sealed class Eps
    {
        public static double Min = 1e-8;
        public static double CosAngle = 5e-7;
        public static double Angle = 1.0e-3;
        public static double Point = 0.0001;
    }

    public sealed class Math
    {
        public static readonly double PI = System.Math.PI;
        public static readonly double PI2 = 2 * System.Math.PI;
        public static readonly double PI0_5 = System.Math.PI / 2;
    }

    /// <summary>
    /// General utility class
    /// </summary>
    /// 
    public static class Common
    {
        /// <summary>
        /// The format of datetime values
        /// </summary>
        private const string DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// The format of the time sections for the timing methods
        /// </summary>
        private const string TIME_FORMAT = "HH:mm:ss";

        /// <summary>
        /// Creates an integer hashcode value for a given string
        /// </summary>
        public static long Hashcode(string str)
        {
            // Polynomial rolling hash in base 65536, reduced modulo a prime so each step stays
            // well inside long range.
            long theBigPrime = 1339484197L;

            int len = str.Length;
            long hashval = 0;
            long c = 65536 % theBigPrime;

            for (int i = 0; i < len; i++)
            {
                // The cast to short makes characters above 0x7FFF negative, so a partial result
                // can be negative.
                hashval = ((c * hashval) + (short)str[i]) % theBigPrime;
            }

            return hashval;
        }

        private static bool _cID_set = false;
        private static string _cID_ip_time;
        private static long _cID_ID = 1;
        private static object _lockObject = new object();

        /// <summary>
        /// Creates a unique name string.
        /// </summary>
        public static string CreateID()
        {
            lock (_lockObject)
            {
                // One random prefix per process, then an increasing counter. The first ID ends in
                // 2 because the counter starts at 1 and is incremented first.
                if (!_cID_set)
                {
                    _cID_ip_time = Guid.NewGuid().ToString("N");
                    _cID_set = true;
                }

                _cID_ID++;

                //-- assemble name and return
                string name = _cID_ip_time + "-" + _cID_ID.ToString();
                return name;
            }
        }

        /// <summary>
        /// Creates a unique name string by using the specified namespace in front of it
        /// </summary>
        public static string CreateID(string nspc)
        {
            return nspc + "::" + CreateID();
        }

        /// <summary>
        /// Writes the start of timing information to the console
        /// </summary>
        /// <param name="description">The description to be written in front</param>
        public static DateTime StartTiming(string description)
        {
            DateTime startTime;
            Console.WriteLine(StartTimingLog(description, out startTime));
            return startTime;
        }

        /// <summary>
        /// Logs the start of timing information to the console
        /// </summary>
        /// <param name="description">The description to be written</param>
        /// <param name="startTime">The start time output</param>
        public static string StartTimingLog(string description, out DateTime startTime)
        {
            startTime = DateTime.Now;
            // DateTime.Now is read again, so the printed time can differ slightly from startTime.
            return String.Format("{0} [{1}]", description, DateTime.Now.ToString(TIME_FORMAT));
        }

        /// <summary>
        /// Writes the end of timing information to the console
        /// </summary>
        /// <param name="description">The description to be written in front</param>
        /// <param name="startTime">The time when the timing had been started</param>
        public static void FinishTiming(string description, DateTime startTime)
        {
            Console.WriteLine(FinishTimingLog(description, startTime));
        }

        /// <summary>
        /// Logs the end of timing information
        /// </summary>
        /// <param name="startTime">The time when the timing had been started</param>
        /// <param name="description">The description to be written</param>
        public static string FinishTimingLog(string description, DateTime startTime)
        {
            string elapsedString;
            DateTime finishTime;
            GetFinishTimingValues(startTime, out finishTime, out elapsedString);
            return description + " - " + String.Format(Resources.Components_TXT_ElapsedTime,
                                 finishTime.ToString(TIME_FORMAT),
                                 elapsedString);
        }

        /// <summary>
        /// Logs the end of timing information
        /// </summary>
        /// <param name="startTime">The time when the timing had been started</param>
        /// <param name="finishTime">The finish time</param>
        /// <param name="description">The description to be written</param>
        public static string FinishTimingLog(string description, DateTime startTime, out DateTime finishTime)
        {
            string elapsedString;
            GetFinishTimingValues(startTime, out finishTime, out elapsedString);
            return description + " - " + String.Format(Resources.Components_TXT_ElapsedTime,
                                 finishTime.ToString(TIME_FORMAT),
                                 elapsedString);
        }

        /// <summary>
        /// Gets the end of timing values
        /// </summary>
        /// <param name="startTime">The time when the timing had been started</param>
        /// <param name="finishTime">The finish time</param>
        /// <param name="elapsedTime">The elapsed time</param>
        private static void GetFinishTimingValues(DateTime startTime,
                                                  out DateTime finishTime,
                                                  out string elapsedTime)
        {
            finishTime = DateTime.Now;
            var elapsedSpan = finishTime - startTime;

            elapsedTime = string.Empty;

            if (elapsedSpan.Days > 0)
            {
                elapsedTime = String.Format("{0:00}.{1:00}:{2:00}:{3:00}.{4:000}",
                                 elapsedSpan.Days,
                                 elapsedSpan.Hours,
                                 elapsedSpan.Minutes,
                                 elapsedSpan.Seconds,
                                 elapsedSpan.Milliseconds);
            }
            else
            {
                elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:000}",
                     elapsedSpan.Hours,
                     elapsedSpan.Minutes,
                     elapsedSpan.Seconds,
                     elapsedSpan.Milliseconds);
            }
        }

        /// <summary>
        /// Gets the current free memory.
        /// </summary>
        /// <returns>The amount of free memory</returns>
        public static float GetFreeMemory()
        {
            // Windows performance counter; the first NextValue read returns a raw sample.
            using (var pc = new System.Diagnostics.PerformanceCounter("Memory", "Available Bytes"))
            {
                return pc.NextValue();
            }
        }

        /// <summary>
        /// Gets the maximum threads to be used by algorithms
        /// </summary>
        /// <returns>The maximum threads to be used by algorithms</returns>
        public static int GetMaxThreadCount()
        {
            // A negative value means use the processor count, capped at 4.
            int maxThreads = -1; // Negative value = number of CPUs of the computer
            try
            {
                string maxThreadsString = System.Environment.GetEnvironmentVariable("RIBITWO_MAXTHREADS");
                if (!string.IsNullOrEmpty(maxThreadsString))
                {
                    // Non-integer text throws into the catch and keeps -1. Values above zero are
                    // used without an upper bound.
                    maxThreads = Convert.ToInt32(maxThreadsString);
                }
            }
            catch
            {
                string message = "Value of environment variable must be of type integer! Value is set to default.";
                Console.WriteLine(message);
                System.Diagnostics.Trace.WriteLine(message);
            }

            // If value cannot be retrieved (or is negative) limit
            // amount of threads to number of CPUs. But declare a maximum of cores
            // to prevent using a weaker computer over all (e.g. with 2 cores)
            if (maxThreads < 0)
            {
                maxThreads = (Environment.ProcessorCount < 4) ? Environment.ProcessorCount : 4;
            }

            // If value is 0 assume at least 1 thread
            if (maxThreads == 0)
            {
                maxThreads = 1;
            }

            return maxThreads;
        }

        /// <summary>
        /// Gets the kind of clash lines to be exported
        /// </summary>
        /// <returns>If the clash lines which are exported to IFC are in 'unified' or 'detailed' mode; default is 'unified'</returns>
        public static bool GetClashLinesMode()
        {
            bool unified = true;
            try
            {
                string unifiedString = System.Environment.GetEnvironmentVariable("RIBITWO_CLASHLINES");
                if (!string.IsNullOrEmpty(unifiedString))
                {
                    unifiedString = unifiedString.ToLower();
                    // Only "detailed", in any letter case, turns unified mode off; any other value
                    // keeps it on.
                    if (unifiedString == "detailed")
                    {
                        unified = false;
                    }
                }
            }
            catch
            {
                string message = "Invalid value of environment variable! Value is set to default.";
                Console.WriteLine(message);
                System.Diagnostics.Trace.WriteLine(message);
            }

            return unified;
        }

        public static int GetMaxBackupStepsCount()
        {
            // -1 means no limit, and is also kept when parsing fails.
            int maxSteps = -1;
            try
            {
                string maxStepsString = System.Environment.GetEnvironmentVariable("RIBITWO_MAXBACKUPS");
                if (!string.IsNullOrEmpty(maxStepsString))
                {
                    maxSteps = Convert.ToInt32(maxStepsString);
                }
            }
            catch
            {
                string message = "Value of environment variable must be of type integer! Value is set to default (no limit).";
                Console.WriteLine(message);
                System.Diagnostics.Trace.WriteLine(message);
            }

            return maxSteps;
        }

        /// <summary>
        /// Gets the DebugLogEnabled value as set by env variable RIBITWO_DEBUGLOG
        /// </summary>
        /// <returns>Whether debug log is enabled or not</returns>
        public static bool IsDebugLogEnabled()
        {
            int debugLogEnabled = 0;
            try
            {
                string debugLogEnabledStr = System.Environment.GetEnvironmentVariable("RIBITWO_DEBUGLOG");
                if (!string.IsNullOrEmpty(debugLogEnabledStr))
                {
                    debugLogEnabled = Convert.ToInt32(debugLogEnabledStr);
                }
            }
            catch
            {
                string message = "Value of environment variable must be either 0 or 1! Value is set to default (0).";
                Console.WriteLine(message);
                System.Diagnostics.Trace.WriteLine(message);
            }

            // Any non-zero integer enables the log, not just 1.
            return (debugLogEnabled == 0) ? false : true;
        }

        /// <summary>
        /// Helper class for analysis algorithms
        /// </summary>
        public static class Helper
        {
            private static System.Globalization.CultureInfo _cultureInfoLanguageSettings = null;
            private static System.Globalization.CultureInfo _cultureInfo = null;
            private static System.Globalization.CultureInfo _regionCultureInfo = null;
            private static bool _cultureInfoInitialized = false;
            private static object _lockObject = new object();

            /// <summary>
            /// Sets the culture settings for the current thread based on
            /// the environment variables ("CALBETO_LANGUAGE", "RIBVISUAL_LANGUAGE", "RIBVISUAL_REGION", "RIBITWO_REGION")
            /// </summary>
            /// <returns>True if successful, otherwise false is returned</returns>
            /// <remarks>All threads should be initialized once using this method</remarks>
            public static bool SetCurrentThreadCultureInfo()
            {
                bool success = true;
                // Double-checked locking: the environment is read only once per process, but the
                // cultures are applied to every calling thread.
                if (!_cultureInfoInitialized)
                {
                    lock (_lockObject)
                    {
                        if (!_cultureInfoInitialized)
                        {
                            // LANGUAGE
                            string lang = System.Environment.GetEnvironmentVariable("CALBETO_LANGUAGE");
                            if (string.IsNullOrEmpty(lang))
                            {
                                lang = System.Environment.GetEnvironmentVariable("RIBVISUAL_LANGUAGE");
                            }
                            if (!string.IsNullOrEmpty(lang))
                            {
                                try
                                {
                                    _cultureInfo = new CultureInfo(lang);
                                }
                                catch (Exception)
                                {
                                    // A failed language leaves the UI culture unchanged. success
                                    // is false only on the call that did the initialisation; later
                                    // calls return true.
                                    _cultureInfo = null;
                                    success = false;
                                }
                            }

                            // COUNTRY
                            string country = System.Environment.GetEnvironmentVariable("RIBVISUAL_REGION");
                            if (string.IsNullOrEmpty(country))
                            {
                                country = System.Environment.GetEnvironmentVariable("RIBITWO_REGION");
                            }
                            if (!string.IsNullOrEmpty(country))
                            {
                                try
                                {
                                    _regionCultureInfo = new CultureInfo(country);
                                }
                                catch (Exception)
                                {
                                    _regionCultureInfo = null;
                                    success = false;
                                }
                            }

                            _cultureInfoInitialized = true;
                        }
                    }
                }
                if (_cultureInfo != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = _cultureInfo;
                }
                if (_regionCultureInfo != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _regionCultureInfo;
                }
                return success;
            }

            /// <summary>
            /// Gets the CultureInfo from language settings (taken from Windows current language settings)
            /// </summary>
            /// <remarks>Will override some of the culture info settings if made in the environment variables</remarks>
            public static System.Globalization.CultureInfo CultureInfoLanguageSettings
            {
                get
                {
                    if (_cultureInfoLanguageSettings == null)
                        {
                        // Reads the culture on a fresh thread so that changes made to this
                        // thread's culture do not apply. A fresh thread uses the process default,
                        // or DefaultThreadCurrentCulture if one was set. The result is cached
                        // after the first call.
                        System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
                        var t = new System.Threading.Thread(
                            s =>
                            {
                                ((State)s).Result =
                                    System.Threading.Thread.CurrentThread.CurrentCulture;
                            });
                        var state = new State();
                        // The caller's culture must not flow into the fresh thread.
                        using (System.Threading.ExecutionContext.SuppressFlow())
                        {
                            t.Start(state);
                        }
                        t.Join();
                        _cultureInfoLanguageSettings = state.Result;
                    }
                    return _cultureInfoLanguageSettings;
                }
            }

            private class State
            {
                public System.Globalization.CultureInfo Result { get; set; }
            }
        }

        /// <summary>
        /// Check if a path points to a file on a local drive
        /// </summary>
        /// <param name="path">The path to check</param>
        /// <returns>True if the path points to a file on a local drive or the path is an UNC to the local machine, otherwise false</returns>
        public static bool IsLocalPath(string path)
        {
            bool isLocal = false;
            // Relative paths make the Uri constructor throw.
            var uri = new Uri(path);
            if (uri.IsUnc)
            {
                // DNS lookups that can block or throw. A UNC path counts as local when its host
                // resolves to loopback or to an address of this machine.
                var hostAdresses = System.Net.Dns.GetHostAddresses(uri.Host);
                var machineAdresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                foreach (System.Net.IPAddress a in hostAdresses)
                {
                    if (System.Net.IPAddress.IsLoopback(a))
                    {
                        isLocal = true;
                        break;
                    }
                    foreach (System.Net.IPAddress m in machineAdresses)
                    {
                        if (a.Equals(m))
                        {
                            isLocal = true;
                            break;
                        }
                    }
                    if (isLocal)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Everything up to the first colon is taken as the drive. Only fixed drives count
                // as local; removable, network and mapped drives do not.
                var driveLetterIndex = path.IndexOf(':');
                if (driveLetterIndex == -1)
                {
                    throw new Exception(String.Format(Resources.Components_TXT_InvalidPath, path));
                }
                var drivePath = path.Substring(0, driveLetterIndex + 1);
                var drive = new System.IO.DriveInfo(drivePath);
                if (drive.DriveType == System.IO.DriveType.Fixed)
                {
                    isLocal = true;
                }
            }

            return isLocal;
        }
    }
}
