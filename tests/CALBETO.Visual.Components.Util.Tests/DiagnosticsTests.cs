/*
 * Checks that trace output and timing lines reach the shared receiver file in the temp folder. It
 * also checks that the time recorder writes grouped timing reports to disk on a timer, on request,
 * and for a recording run started with a relative folder. The recorder's settings are static, so
 * the test sets them up itself and resets them with InitializeAll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CALBETO.Visual.Components.Util.Diagnostics;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class DiagnosticsTests
    {
        /// <summary>
        /// The records that this process sent to the receiver file: op code and text.
        /// </summary>
        private static List<KeyValuePair<uint, string>> ReceivedRecords()
        {
            byte[] data = File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "CALBETO Debug Receiver"));
            var records = new List<KeyValuePair<uint, string>>();
            int pid = Environment.ProcessId;
            // The loop stops once fewer bytes than a full header remain.
            for (int at = 0; at + 12 <= data.Length;)
            {
                uint processId = BitConverter.ToUInt32(data, at);
                uint opCode = BitConverter.ToUInt32(data, at + 4);
                int length = (int)BitConverter.ToUInt32(data, at + 8);
                string text = Encoding.Unicode.GetString(data, at + 12, (length - 1) * 2);
                Assert.Equal(0, BitConverter.ToUInt16(data, at + 12 + (length - 1) * 2));
                if (processId == pid)
                    records.Add(new KeyValuePair<uint, string>(opCode, text));
                at += 12 + length * 2;
            }
            return records;
        }

        [Fact]
        public void TraceReachesTheReceiver()
        {
            // A fresh GUID makes the text unique, so records left in the file by earlier runs
            // cannot match.
            string text = "trace " + Guid.NewGuid().ToString("N");
            Trace.WriteLine(text);
            Diagnostics.Common.FinishTiming(text + " timing", Diagnostics.Common.StartTiming(text + " timing"));

            List<KeyValuePair<uint, string>> records = ReceivedRecords();
            // The traced text arrives with "\n" appended. It comes directly after a prefix record
            // holding the library name in brackets, and the op codes are compared exactly as
            // stored.
            int output = records.FindIndex(r => r.Value == text + "\n");
            // output > 0 also ensures a record exists before it to check.
            Assert.True(output > 0);
            Assert.Equal(0x80000006u, records[output].Key);
            Assert.Equal(0x80000002u, records[output - 1].Key);
            Assert.Equal("[CALBETO.Visual.Components.Util] ", records[output - 1].Value);
            // The timing pair produces a line that starts with its label followed by " - ".
            Assert.Contains(records, r => r.Value.StartsWith(text + " timing - "));
        }

        [Fact]
        public async Task TimeRecorderPrintsGroupsByHandAndByTimer()
        {
            using (var dir = new TempFolder())
            {
                TimeRecorder.OutputParentFolder = dir.Path;
                TimeRecorder.SubFolderName = "auto";
                // With auto print set to every 500 ms, the test waits until the timer has written
                // a file into the auto subfolder. It then turns auto print off before printing by
                // hand.
                TimeRecorder.SetAutoPrintInterval(500);
                TimeRecorder.EnableAutoPrintAllTimes(true);
                TimeRecorder.RecordTime("group", "first");
                TimeRecorder.RecordTime("group", "second");
                string autoFolder = Path.Combine(dir.Path, "auto");
                await ProgressTests.WaitFor(() => Directory.Exists(autoFolder) && Directory.GetFiles(autoFolder).Length > 0);
                TimeRecorder.EnableAutoPrintAllTimes(false);

                TimeRecorder.SubFolderName = "byHand";
                // Printing by hand into a separate subfolder keeps the check apart from the
                // timer's files. The report has a group header, each named entry, and both span
                // lines.
                TimeRecorder.PrintTimesAll();
                string printed = string.Concat(Directory.GetFiles(Path.Combine(dir.Path, "byHand")).Select(File.ReadAllText));
                Assert.Contains("==>Start New Output: group", printed);
                Assert.Contains("Name[first]", printed);
                Assert.Contains("Name[second]", printed);
                Assert.Contains("Time Span:", printed);
                Assert.Contains("==>Total Time Span:", printed);
                TimeRecorder.InitializeAll();
            }

            // A relative parent folder is made below the working folder, part by part.
            string relative = "TimeRecords-" + Guid.NewGuid().ToString("N");
            // The finally block deletes the relative folder even when an assertion fails.
            try
            {
                TimeRecorder.StartRecording(relative, "sub", 60000, false);
                TimeRecorder.RecordTime("group", "first");
                TimeRecorder.EndRecording();
                // EndRecording writes exactly one file for the run into sub.
                Assert.Single(Directory.GetFiles(Path.Combine(relative, "sub")));
            }
            finally
            {
                Directory.Delete(relative, true);
            }
        }
    }
}
