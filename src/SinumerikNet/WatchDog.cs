/*
 * Runs a background loop that calls the pulse callback each time Interval milliseconds pass
 * without a signal, so it works as a resettable timer. Start creates a semaphore with a count of
 * zero and launches the loop. Reset releases the semaphore so the loop begins a new wait.
 * StopAsync sets stopRequested, releases the semaphore and awaits the loop. Shared fields are
 * guarded by syncRoot, and stopTask makes repeated or concurrent stops share one stop operation.
 */
namespace Lorvirix
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class WatchDog : IDisposable, IAsyncDisposable
    {
        /// <summary>
        /// Thread Safe Object
        /// </summary>
        private readonly object syncRoot;

        /// <summary>
        /// Pulse callback
        /// </summary>
        private readonly Func<Task> pulse;

        /// <summary>
        /// Stop requested
        /// </summary>
        private volatile bool stopRequested;

        /// <summary>
        /// work task
        /// </summary>
        private Task workTask;

        /// <summary>
        /// the SemaphoreSlim
        /// </summary>
        private SemaphoreSlim semaphore;

        /// <summary>
        /// Stop task
        /// </summary>
        private Task stopTask;

        /// <summary>
        /// interval
        /// </summary>
    	private int interval;

        /// <summary>
        /// Initializes a new instance of the <see cref="WatchDog"/> class.
        /// </summary>
        /// <param name="pulse">Method</param>
        public WatchDog(Func<Task> pulse)
        {
            this.syncRoot = new object();

            // A completed task here makes Stop and StopAsync return at once when Start was never
            // called.
            this.stopTask = Task.CompletedTask;

            this.Interval = 60000;

            this.pulse = pulse;
        }

        /// <summary>
        /// Gets or sets interval in millis
        /// </summary>
        public int Interval
        {
            get
            {
                return this.interval;
            }

            set
            {
                // There is no range check. A value of 0 makes pulses run back to back, and -1
                // waits forever so the pulse never runs.
                this.interval = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsStarted
        /// </summary>
        public bool IsStarted
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.workTask != null;
                }
            }
        }

        /// <summary>
        /// Starts the Backgroundjob
        /// </summary>
        /// <exception cref="InvalidOperationException">An Exception</exception>
        public void Start()
        {
            lock (this.syncRoot)
            {
                if (this.workTask != null)
                {
                    throw new InvalidOperationException(StringTable.GetString(-305504215));
                }

                // The loop keeps its own reference to the semaphore, because StopCoreAsync later
                // disposes it and sets the field to null.
                var es = this.semaphore = new SemaphoreSlim(0);

                this.workTask = Task.Run(() => this.PulseLoopAsync(es));

                // Clearing stopTask makes the next StopAsync start a new stop operation instead of
                // returning the previous, already completed one.
                this.stopTask = null;
            }
        }

        /// <summary>
        /// Stops the Backgroundjob
        /// </summary>
        public void Stop()
        {
            this.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stops the Backgroundjob
        /// </summary>
        /// <returns>a task</returns>
        public Task StopAsync()
        {
            lock (this.syncRoot)
            {
                if (this.stopTask != null)
                {
                    return this.stopTask;
                }

                // StopCoreAsync runs synchronously up to its first incomplete await while this
                // lock is held. If the loop has already ended, its finally block re-enters
                // syncRoot on the same thread, which Monitor allows.
                return this.stopTask = this.StopCoreAsync();
            }
        }

        /// <summary>
        /// Resets the Backgroundjob
        /// </summary>
        public void Reset()
        {
            lock (this.syncRoot)
            {
                if (this.workTask == null)
                {
                    throw new InvalidOperationException(StringTable.GetString(-305504242));
                }

                // Releasing only at a count of zero keeps the count at one or less, so several
                // resets within one interval wake the loop once, and it then starts a full new
                // wait.
                if (this.semaphore.CurrentCount == 0)
                {
                    this.semaphore.Release();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public async ValueTask DisposeAsync()
        {
            await this.DisposeAsyncCore();

            this.Dispose(false);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Stop();
            }
        }

        protected virtual ValueTask DisposeAsyncCore()
        {
            return new ValueTask(this.StopAsync());
        }

        /// <summary>
        /// Background method
        /// </summary>
        /// <param name="semaphore">the Semaphore</param>
        /// <returns>task</returns>
        private async Task PulseLoopAsync(SemaphoreSlim semaphore)
        {
            for (; ;)
            {
                // True means a release from Reset or Stop; false means the interval elapsed with
                // no signal, which is the only path that leads to the pulse call.
                if (await semaphore.WaitAsync(this.Interval).ConfigureAwait(false))
                {
                    if (this.stopRequested)
                    {
                        break;
                    }

                    continue;
                }

                try
                {
                    // The pulse is awaited before the next wait, so pulses never overlap. An
                    // exception for which FailFastOnOutOfMemory returns true is swallowed and the
                    // loop goes on; any other exception ends the loop and faults workTask.
                    await this.pulse().ConfigureAwait(false);
                }
                catch (Exception ex) when (ExceptionExtensions.FailFastOnOutOfMemory(ex))
                {
                }
            }
        }

        private async Task StopCoreAsync()
        {
            // The flag is set before the release, so the woken loop exits instead of treating the
            // signal as a reset.
            this.stopRequested = true;

            if (this.semaphore.CurrentCount == 0)
            {
                this.semaphore.Release();
            }

            try
            {
                await this.workTask.ConfigureAwait(false);
            }
            finally
            {
                // This runs even if the loop faulted, returning the watchdog to the not-started
                // state so that Start can be called again.
                this.semaphore.Dispose();

                lock (this.syncRoot)
                {
                    this.semaphore = null;
                    this.workTask = null;
                    this.stopRequested = false;
                }
            }
        }
    }
}
