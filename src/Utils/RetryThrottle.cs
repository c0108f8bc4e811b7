/*
 * Wraps the base license status check so that it runs only when a time deadline has passed or, in
 * one mode, when a call counter reaches a skip threshold. Other calls report Valid without calling
 * the base. The first call sets a one-hour deadline, or a 30-minute deadline plus a threshold of
 * 23 calls, depending on matcher.C(). After a Valid base result, DelayAfterExecution sets a new
 * random deadline and threshold. After any other result nothing is reset, so later calls keep
 * reaching the base check.
 */
using System;

/// <summary>
/// 按时间间隔或跳过次数节流执行许可状态检查
/// </summary>
[System.Reflection.Preserve]
internal sealed class RetryThrottle : LicenseStatusResolver
{
    /// <summary>
    /// Two generators: one draws the delay in minutes, the other the skip threshold.
    /// </summary>
    private readonly Random _random1;
    private readonly Random _random2;
    /// <summary>
    /// Millisecond clock started at construction; all deadlines are measured against its elapsed
    /// time.
    /// </summary>
    private readonly System.Diagnostics.Stopwatch _stopwatch;

    private long _skipCount;
    /// <summary>
    /// Holds the call-count threshold compared with _skipCount; it stays null in the mode that uses
    /// only the time deadline.
    /// </summary>
    private long? _nextExecutionTimestamp;
    private long? _needForceExecuteTimestamp;

    /// <summary>
    /// 初始化 RetryThrottle 实例
    /// </summary>
    public RetryThrottle() : this(null)
    {
    }

    /// <summary>
    /// 初始化 RetryThrottle 实例
    /// </summary>
    /// <param name="options">选项</param>
    public RetryThrottle(HandlerOptions options)
        : base(options)
    {
        _random1 = new Random();
        _random2 = new Random();
        _stopwatch = System.Diagnostics.Stopwatch.StartNew();
    }

    /// <inheritdoc />
    public override LicenseState ResolveStatus(IntegerMatcher matcher)
    {
        var result = LicenseState.Valid;
        // Serializes callers that share the same matcher object around reading and updating the
        // throttle fields.
        lock (matcher)
        {
            this.WaitForNextExecution(matcher);
            if (this.CanExecute())
            {
                result = base.ResolveStatus(matcher);
                if (result == LicenseState.Valid)
                {
                    this.DelayAfterExecution();
                }
            }
        }

        return result;
    }

    private bool CanExecute()
    {
        var currentTimestamp = _stopwatch.ElapsedMilliseconds;

        // 验证是否超过所需等待的时间
        var result = currentTimestamp >= _needForceExecuteTimestamp;

        // 验证是否达到跳过执行的次数
        if (!result && _nextExecutionTimestamp.HasValue)
        {
            // Counts calls only while a threshold is set; with threshold 23, the 23rd counted call
            // since the last reset passes.
            result = ++_skipCount >= _nextExecutionTimestamp;
        }

        return result;
    }

    private void WaitForNextExecution(IntegerMatcher matcher)
    {
        // Sets the deadlines only once; after that, only DelayAfterExecution moves them.
        if (_needForceExecuteTimestamp.HasValue || _nextExecutionTimestamp.HasValue)
        {
            return;
        }

        long currentTimestamp = _stopwatch.ElapsedMilliseconds;
        if (matcher?.C() ?? true)
        {
            // 3,600,000 ms is one hour, and no skip threshold is set, so only the time path
            // applies.
            _needForceExecuteTimestamp = currentTimestamp + 3600000L;
            return;
        }

        // 1,800,000 ms is 30 minutes, and the call-count path is enabled with threshold 23.
        _needForceExecuteTimestamp = currentTimestamp + 1800000L;
        _nextExecutionTimestamp = 23L;
    }

    private void DelayAfterExecution()
    {
        // Next(53, 67) yields 53 to 66 minutes, which is 3,180,000 to 3,960,000 ms from now.
        var delayExecuteTimestamp = _random1.Next(53, 67) * 60L * 1000L;
        var currentTimestamp = _stopwatch.ElapsedMilliseconds;

        _needForceExecuteTimestamp = currentTimestamp + delayExecuteTimestamp;

        if (_nextExecutionTimestamp.HasValue)
        {
            // The new threshold is 29 to 46 calls, and the counter restarts from zero; this
            // applies only in the mode that uses the counter.
            var skipExecuteTimestamp = _random2.Next(29, 47);
            _nextExecutionTimestamp = skipExecuteTimestamp;
            _skipCount = 0; //重新计数
        }
    }
}
