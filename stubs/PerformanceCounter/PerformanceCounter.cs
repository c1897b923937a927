// Stand-in for the Windows performance counter System.Diagnostics.PerformanceCounter, used where
// there are no Windows counters: only the counter Memory / Available Bytes, read from the
// MemAvailable line of /proc/meminfo.
using System;
using System.IO;

namespace System.Diagnostics
{
    public class PerformanceCounter : IDisposable
    {
        private readonly string _categoryName;
        private readonly string _counterName;

        public PerformanceCounter(string categoryName, string counterName)
        {
            _categoryName = categoryName;
            _counterName = counterName;
        }

        /// <summary>
        /// The counter's current value; for Memory / Available Bytes the available memory in bytes.
        /// </summary>
        public float NextValue()
        {
            if (_categoryName != "Memory" || _counterName != "Available Bytes")
            {
                throw new InvalidOperationException("Counter " + _categoryName + " / " + _counterName + " does not exist.");
            }
            foreach (string line in File.ReadLines("/proc/meminfo"))
            {
                // e.g. "MemAvailable:   12345678 kB"
                if (line.StartsWith("MemAvailable:"))
                {
                    string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    return long.Parse(parts[1]) * 1024f;
                }
            }
            throw new InvalidOperationException("MemAvailable is missing in /proc/meminfo.");
        }

        /// <summary>
        /// Holds nothing to free; /proc/meminfo is read and closed on each NextValue.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
