/*
 * Tests the library's progress helpers: file and console adapters that poll a GetProgressInfo
 * handler on a timer, worker threads that report counts to an observer, and a helper that waits on
 * several events. The async tests wait through WaitFor and PollsAfterSettling, which sleep with
 * Task.Delay instead of blocking, so the adapters' timer callbacks keep running while the test
 * waits. The sum test gives a CountingObserver to SumWorker threads and then checks that the
 * summed counts match the numbers processed and that no handler is still registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CALBETO.Visual.Components.Util;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class ProgressTests
    {
        /// <summary>
        /// Waits without blocking a pool thread, so the adapters' timers keep firing meanwhile.
        /// </summary>
        internal static async Task WaitFor(Func<bool> condition)
        {
            // Polls the condition every 5 ms.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails the test with this message once 10 s have passed, so a condition that is
                // never reached ends the test instead of hanging it.
                Assert.True(watch.ElapsedMilliseconds < 10000, "condition not reached in time");
                await Task.Delay(5);
            }
        }

        /// <summary>
        /// Waits until the adapter has stopped asking for 300 ms; returns how often it asked.
        /// </summary>
        private static async Task<int> PollsAfterSettling(Func<int> polls)
        {
            // Polling counts as settled only when the count is the same before and after a 300 ms
            // sleep. For example, reads of 3 then 4 run the loop again, and 4 then 4 return 4.
            var watch = Stopwatch.StartNew();
            int seen;
            do
            {
                // Fails the test if the count is still changing after 10 s, which is how callers
                // check that polling stops.
                Assert.True(watch.ElapsedMilliseconds < 10000, "polling goes on");
                seen = polls();
                await Task.Delay(300);
            } while (seen != polls());
            return seen;
        }

        [Fact]
        public async Task ProgressFileWritesLastMessageAndStopsAtOne()
        {
            // A fresh temp name for each run, so tests never share an output file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                // A short refresh interval, so the handler is polled many times within the test.
                var progress = new ProgressFile(file) { RefreshInterval = 20 };
                int polls = 0;
                progress.GetProgressInfo += info =>
                {
                    // The handler runs on the adapter's timer, so the count is raised atomically
                    // and read with Volatile.Read.
                    int n = Interlocked.Increment(ref polls);
                    info.Message = "step";
                    // Polls 1 to 4 report 0.25, 0.5, 0.75 and 1.0. The expected total of exactly 4
                    // means polling ends once the value reaches 1.
                    info.Value = System.Math.Min(1.0, n * 0.25);
                    return true;
                };
                progress.NotificationEnabled = true;
                await WaitFor(() => Volatile.Read(ref polls) >= 4);
                Assert.Equal(4, await PollsAfterSettling(() => Volatile.Read(ref polls)));
                // The file holds only the last message with its value as a percentage: "step" at
                // 1.0 gives "step 100%". Trim drops any trailing line break.
                Assert.Equal("step 100%", File.ReadAllText(file).Trim());
                // Keeps the adapter reachable until after the file is read, so it cannot be
                // collected while its polls are still being counted.
                GC.KeepAlive(progress);
            }
            finally
            {
                // In finally, so the temp file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public async Task SwitchingNotificationOffOrAbortingStopsPolling()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            // Runs the same scenario twice: once it ends with switching notification off, once
            // with setting Abort.
            foreach (bool abort in new[] { false, true })
            {
                var progress = new ProgressFile(file) { RefreshInterval = 20, ForceOutput = true };
                int polls = 0;
                // The value stays at 0.5 and never reaches 1, so only the switch or the abort can
                // end the polling.
                progress.GetProgressInfo += info => { Interlocked.Increment(ref polls); info.Value = 0.5; return true; };
                progress.NotificationEnabled = true;
                await WaitFor(() => Volatile.Read(ref polls) >= 3);
                if (abort)
                    progress.Abort = true;
                else
                    progress.NotificationEnabled = false;
                // The check is inside PollsAfterSettling: it fails the test if the count keeps
                // rising.
                await PollsAfterSettling(() => Volatile.Read(ref polls));
                GC.KeepAlive(progress);
            }
            File.Delete(file);
        }

        [Fact]
        public void ProgressConsolePrintsMessage()
        {
            var output = new StringWriter();
            TextWriter old = Console.Out;
            // Redirects console output into the StringWriter so the printed text can be checked.
            Console.SetOut(output);
            try
            {
                // With an interval this long, no timer tick falls inside the test, so the text
                // must come from switching notification on and off.
                var progress = new ProgressConsole { RefreshInterval = 10000 };
                progress.GetProgressInfo += info => { info.Message = "hello progress"; return true; };
                progress.NotificationEnabled = true;
                progress.NotificationEnabled = false;
            }
            finally
            {
                // Restored in finally so later tests write to the real console again.
                Console.SetOut(old);
            }
            Assert.Contains("hello progress", output.ToString());
        }

        /// <summary>
        /// The caller's observer: asks the workers for their counts when notification ends.
        /// </summary>
        private class CountingObserver : IProgressObserver
        {
            /// <summary>
            /// The handlers that SubscribeAsync registers, each called by ref to add its own count.
            /// </summary>
            private readonly List<ProgressCountHandler> _handlers = new List<ProgressCountHandler>();
            private bool _enabled;
            public int CountAtStop = -1;
            public void Subscribe(ProgressCountHandler request) { _handlers.Add(request); }
            public void Unsubscribe(ProgressCountHandler request) { _handlers.Remove(request); }
            public bool NotificationEnabled
            {
                get { return _enabled; }
                set
                {
                    // Only a change from on to off collects counts. CountAtStop is reset to 0 and
                    // passed by ref to every handler, so their counts add up.
                    if (_enabled && !value)
                    {
                        CountAtStop = 0;
                        foreach (ProgressCountHandler h in _handlers)
                            h(ref CountAtStop);
                    }
                    _enabled = value;
                }
            }
            /// <summary>
            /// Fixed answers: never aborted, ForceRefresh does nothing, and the interval is always
            /// 20.
            /// </summary>
            public bool Aborted { get { return false; } }
            public void ForceRefresh() { }
            public double RefreshInterval { get { return 20; } }
            public int Subscribers { get { return _handlers.Count; } }
        }

        private class SumWorker : BackgroundThread
        {
            private readonly int[] _numbers;
            private readonly int _from, _to;
            private readonly IProgressObserver _progress;
            public long Sum;

            public SumWorker(int[] numbers, int from, int to, IProgressObserver progress) : base(false)
            {
                _numbers = numbers; _from = from; _to = to; _progress = progress;
            }

            public override void Execute()
            {
                for (int i = _from; i < _to; i++)
                {
                    // Records the error and keeps summing. The test expects SumAll to throw an
                    // Exception with this text, which must come from Start or Finish.
                    if (_numbers[i] < 0)
                        ErrorMessage = "negative number at " + i;
                    Sum += _numbers[i];
                    // Reports one step for each number, so the counts over all workers equal the
                    // number of items.
                    UpdateProgress(_progress);
                }
                FinishExecution();
            }

            public static long SumAll(int[] numbers, IProgressObserver progress)
            {
                // Per the test below, 5 items with a limit of 4 give 2 threads and 1 item gives 1.
                int threads = GetThreadCount(numbers.Length, 3);
                var workers = new SumWorker[threads];
                // Ceiling division, so the chunks cover every item. For example, 100 numbers on 3
                // threads give size 34 and the ranges 0–34, 34–68 and 68–100, with Math.Min
                // clipping the last end.
                int size = (numbers.Length + threads - 1) / threads;
                for (int t = 0; t < threads; t++)
                    workers[t] = new SumWorker(numbers, t * size, System.Math.Min(numbers.Length, (t + 1) * size), progress);
                // Start must come before Finish, which waits for the workers.
                Start(workers, progress);
                Finish(workers, progress);
                Assert.All(workers, w => Assert.True(w.IsFinished));
                return workers.Sum(w => w.Sum);
            }
        }

        [Fact]
        public void BackgroundThreadsSumWithProgress()
        {
            int[] numbers = Enumerable.Range(1, 100).ToArray();
            var observer = new CountingObserver();
            // The numbers 1 to 100 add up to 5050.
            Assert.Equal(5050, SumWorker.SumAll(numbers, observer));
            // One count for each of the 100 numbers, collected when notification was switched off.
            Assert.Equal(100, observer.CountAtStop);
            // Every worker handler was removed again once the run finished.
            Assert.Equal(0, observer.Subscribers);
            Assert.Equal(2, BackgroundThread.GetThreadCount(5, 4));
            Assert.Equal(1, BackgroundThread.GetThreadCount(1, 4));

            // Index 70 now holds -1, so the second run fails with that index. It also shows that a
            // null observer is accepted.
            numbers[70] = -1;
            Exception e = Assert.Throws<Exception>(() => SumWorker.SumAll(numbers, null));
            Assert.Equal("negative number at 70", e.Message);
        }

        [Fact]
        public void SynchronizeEventsWaitsForAllEvents()
        {
            var events = new ManualResetEvent[2];
            Process.CreateSyncEvent(events, 0);
            Process.CreateSyncEvent(events, 1);
            Task.Run(() => events[0].Set());
            Task.Run(() => events[1].Set());
            // Returns only after both background tasks have set their events.
            Process.SynchronizeEvents(events);
            Assert.True(events.All(e => e.WaitOne(0)));
            // Asking again for a filled slot returns the same event, and the next line shows it
            // has been reset.
            Assert.Same(events[0], Process.CreateSyncEvent(events, 0));
            Assert.False(events[0].WaitOne(0));
        }
    }
}
