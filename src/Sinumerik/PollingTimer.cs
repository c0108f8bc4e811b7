using System;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// Runs a poll at an interval, one run at a time: a run that falls due while one is under way is
/// skipped, and <see cref="Stop"/> waits for a run under way, so that no run comes after the stop.
/// </summary>
internal sealed class PollingTimer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Action poll;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object runLock = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object timerLock = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Timer timer;

    /// <summary>
    /// Initializes a new instance of the <see cref="PollingTimer"/> class.
    /// </summary>
    /// <param name="poll">The poll to run.</param>
    public PollingTimer(Action poll)
    {
        this.poll = poll;
    }

    /// <summary>
    /// Starts running the poll at once and then every <paramref name="interval"/> milliseconds (at
    /// least 10); a started timer runs at once and takes the new interval.
    /// </summary>
    public void Start(int interval)
    {
        lock (this.timerLock)
        {
            interval = Math.Max(interval, 10);
            if (this.timer == null)
            {
                this.timer = new Timer(state => this.Run(), null, 0, interval);
            }
            else
            {
                this.timer.Change(0, interval);
            }
        }
    }

    /// <summary>
    /// Starts a started timer again with the new interval, as <see cref="Start"/> does; a stopped
    /// timer stays stopped.
    /// </summary>
    public void Restart(int interval)
    {
        lock (this.timerLock)
        {
            if (this.timer != null)
            {
                this.Start(interval);
            }
        }
    }

    /// <summary>
    /// Runs the poll now, unless the timer is stopped or a run is under way.
    /// </summary>
    public void Run()
    {
        if (!Monitor.TryEnter(this.runLock))
        {
            return;
        }

        try
        {
            if (this.timer != null)
            {
                this.poll();
            }
        }
        finally
        {
            Monitor.Exit(this.runLock);
        }
    }

    /// <summary>
    /// Stops running the poll; a run under way ends first.
    /// </summary>
    public void Stop()
    {
        lock (this.runLock)
        {
            lock (this.timerLock)
            {
                this.timer?.Dispose();
                this.timer = null;
            }
        }
    }
}
