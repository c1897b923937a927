/*
 * Runs a batch of workers, each a subclass supplying Execute, either in place on the caller's
 * thread or on one background thread per worker. Start numbers the workers from 1, copies the
 * breakOnError flag to each, subscribes every worker's progress count with the observer when one
 * is given, and then runs or launches the work. Finish must follow with the same array: it waits
 * for the work, unsubscribes, and throws the first non-empty ErrorMessage. On an STA caller with
 * an observer, a static timer and a static auto-reset event, shared by all workers, wake the
 * waiting thread so it can refresh progress until every worker has set IsFinished through
 * FinishExecution.
 */
using System;
using System.Timers;
using System.Threading;

namespace CALBETO.Visual.Components.Util
{
    public abstract class BackgroundThread
    {
        /// <summary>
        /// Set from the constructor argument; a true value means no thread is created, so Execute
        /// can only run in place.
        /// </summary>
        protected bool _isSingleThreaded = true;

        /// <summary>
        /// Created only when the worker may run multithreaded; StartThread and FinishThread do
        /// nothing while it is null.
        /// </summary>
        private Thread _workerThread;
        /// <summary>
        /// Incremented by UpdateProgress and added to the observer's total through
        /// CurrentCountRequest.
        /// </summary>
        private int _currentCount;
        public abstract void Execute();
        public int ID { get; internal set; }

        /// <summary>
        /// Stored for Execute to read; Start overwrites it with its own breakOnError argument.
        /// </summary>
        public bool BreakOnError { get; set; }
        public string ErrorMessage { get; set; } // Errormessage filled OnError

        public BackgroundThread(bool singleThreadedOnly)
        {
            BreakOnError = false;
            if (!singleThreadedOnly)
            {
                // The thread runs this instance's Execute; as a background thread it does not keep
                // the process alive once the foreground threads end.
                _workerThread = new Thread(Execute);
                _workerThread.IsBackground = true;
            }
            _isSingleThreaded = singleThreadedOnly;
        }

        /// <summary>
        /// Lowers the thread count until each thread gets at least two elements, but never below
        /// one; a maximum below 1 means use the processor count. For 5 elements and a maximum of 4,
        /// 5/4 and 5/3 are under 2 but 5/2 = 2.5 is not, so 2 is returned; 0 or 1 element yields 1.
        /// </summary>
        public static int GetThreadCount(int elementCount, int maxThreadCount)
        {
            int threadCount = maxThreadCount;
            if (threadCount < 1)
            {
                threadCount = Environment.ProcessorCount;
            }
            while ((double)elementCount / threadCount < 2 && threadCount > 1)
            {
                threadCount--;
            }
            return threadCount;
        }

        public static void Start(BackgroundThread[] workers,
            IProgressObserver progressMgr)
        {
            Start(workers, progressMgr, false);
        }

        public static void Start(BackgroundThread[] workers,
            IProgressObserver progressMgr, bool breakOnError)
        {
            if (workers.Length == 0) return;

            StartProgressNotification(progressMgr, workers);
            // Special case:
            // Single thread is not multithreaded. Execute its code in place.
            // No adjustment for backward compability.
            if (workers.Length == 1 && workers[0]._isSingleThreaded)
            {
                // This path starts no timer, and Finish skips all waiting for it, so neither
                // IsFinished nor the event is needed here.
                workers[0].ID = 1;
                workers[0].BreakOnError = breakOnError;
                workers[0].Execute();
                return;
            }

            // If called from STA thread, we have to check the progress in another thread
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && progressMgr != null)
            {
                // Create the interrupt handle:
                InterruptThreadEvent = new AutoResetEvent(false);

                // Create a Timer
                Timer = new System.Timers.Timer(progressMgr.RefreshInterval);
                // Each Elapsed tick runs on a thread-pool thread and sets the event, so the STA
                // thread blocked in Finish wakes to refresh progress even when no worker has
                // finished; the interval comes from the observer's RefreshInterval.
                Timer.Elapsed += new ElapsedEventHandler(TimerElapsed);
                Timer.Start();
            }

            for (int count = 0; count < workers.Length; count++)
            {
                workers[count].ID = count + 1;
                workers[count].BreakOnError = breakOnError;
                // A single worker that was built with its own thread still runs in place here, so
                // that thread is never started or joined.
                if (workers.Length == 1)  // single thread mode (only one thread)
                {
                    workers[count].Execute();
                }
                else
                {
                    workers[count].StartThread();
                }
            }
        }

        /// <summary>
        /// Progress notification is stopped before any error is thrown, so the observer is
        /// unsubscribed even when a worker failed.
        /// </summary>
        protected static void Finish(BackgroundThread[] workers, IProgressObserver progressMgr)
        {
            if (workers.Length == 0) return;
            // Special case:
            // Single thread is not multithreaded. Execution was not started in a separate 
            // thread. Therefore skip join
            if (workers.Length != 1 || !workers[0]._isSingleThreaded)
            {
                // If called from STA thread, we have to use an interrupt event
                if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    // Each wake-up comes from a timer tick or from a finishing worker; the loop
                    // re-checks all workers because the auto-reset event carries no count.
                    if (progressMgr != null)
                    {
                        // Wait for finishing a thread... Timer keeps running!

                        do
                        {
                            // Wait for thread finish
                            InterruptThreadEvent.WaitOne();

                            // Do some useful work in STA:
                            progressMgr.ForceRefresh();

                        } while (!AllThreadsAreFinished(workers));

                        // Disposed and cleared only after all workers finish, so the next Start on
                        // an STA thread creates a fresh timer and event.
                        Timer.Stop();
                        Timer.Dispose();
                        Timer = null;

                        InterruptThreadEvent.Close();
                        InterruptThreadEvent = null;
                    }
                    else if (workers.Length > 1)
                    {
                        // Without an observer no timer or event exists, so the STA thread joins
                        // each worker thread directly.
                        for (int count = 0; count < workers.Length; count++)
                        {
                            workers[count].FinishThread();
                        }
                    }
                }
                else if (workers.Length > 1)
                {
                    // Multithreaded
                    for (int count = 0; count < workers.Length; count++)
                    {
                        workers[count].FinishThread();
                    }
                }
            }
            
            StopProgressNotification(progressMgr, workers);

            // Show first occuring error
            for (int count = 0; count < workers.Length; count++)
            {
                // Workers are checked in array order, so when several failed only the lowest-ID
                // message is thrown, as a plain Exception.
                if (!String.IsNullOrEmpty(workers[count].ErrorMessage))
                {
                    throw new Exception(workers[count].ErrorMessage);
                }
            }
        }

        //=================================

        private static AutoResetEvent InterruptThreadEvent { get; set; }

        public bool IsFinished { get; protected set; }

        private static System.Timers.Timer Timer { get; set; }

        private static void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Set the interrupt event
            if (InterruptThreadEvent != null)
            {
                InterruptThreadEvent.Set();
            }
        }

        private static bool AllThreadsAreFinished(BackgroundThread[] workers)
        {
            for (int count = 0; count < workers.Length; count++)
            {
                if (!workers[count].IsFinished)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the observer reports an abort, letting Execute stop early; an
        /// exception from reading Aborted is ignored and the call counts as progress. With no
        /// observer every call returns true and nothing is counted.
        /// </summary>
        protected bool UpdateProgress(IProgressObserver progress)
        {
            if (progress == null) return true;
            try
            {
                if (progress.Aborted)
                {
                    return false;
                }
            }
            catch{}
            _currentCount++;
            return true;
        }

        private void StartThread()
        {
            if (_workerThread != null)
            {
                _workerThread.Start();
            }
        }

        private void FinishThread()
        {
            if (_workerThread != null)
            {
                _workerThread.Join();
            }
        }

        /// <summary>
        /// Affects only the thread that calls it, so it reaches a worker thread only when called
        /// from inside Execute.
        /// </summary>
        protected void StartExecution()
        {
            Common.Helper.SetCurrentThreadCultureInfo();
        }

        /// <summary>
        /// Adds rather than assigns, so a single running total passed through every subscribed
        /// worker ends up as the sum of all their counts.
        /// </summary>
        private void CurrentCountRequest(ref int currentCount)
        {
            currentCount += _currentCount;
        }

        /// <summary>
        /// Must be the last step of every Execute when Finish waits on an STA thread with an
        /// observer: the wait loop ends only after all workers set IsFinished here, and setting the
        /// event wakes it at once instead of at the next timer tick.
        /// </summary>
        protected void FinishExecution()
        {
            IsFinished = true;

            if (InterruptThreadEvent != null)
            {
                InterruptThreadEvent.Set();
            }
        }

        private static void StartProgressNotification(IProgressObserver progressMgr, BackgroundThread[] workers)
        {
            if (progressMgr != null)
            {
                foreach (BackgroundThread thread in workers)
                {
                    // Registers a new delegate bound to this worker's CurrentCountRequest for each
                    // worker; StopProgressNotification unsubscribes with delegates built the same
                    // way.
                    progressMgr.Subscribe(new ProgressCountHandler(thread.CurrentCountRequest));
                }
                progressMgr.NotificationEnabled = true;
            }
        }

        private static void StopProgressNotification(IProgressObserver progressMgr, BackgroundThread[] workers)
        {
            if (progressMgr != null)
            {
                // Notification is turned off before unsubscribing, the reverse of the order used
                // in StartProgressNotification.
                progressMgr.NotificationEnabled = false;
                foreach (BackgroundThread thread in workers)
                {
                    progressMgr.Unsubscribe(new ProgressCountHandler(thread.CurrentCountRequest));
                }
            }
        }
    }
}
