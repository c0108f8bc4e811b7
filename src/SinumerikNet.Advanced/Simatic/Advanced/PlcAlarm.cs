using System;
using System.Collections.Generic;

namespace Simatic.Advanced;

/// <summary>
/// 表示一个PLC的警报。
/// </summary>
public class PlcAlarm : PlcEvent
{
    /// <summary>
    /// 初始化<see cref="PlcAlarm"/>实例。
    /// </summary>
    /// <param name="id">警报的ID。</param>
    /// <param name="state">警报状态。</param>
    /// <param name="hasSetPoint">设置点出现标志</param>
    /// <param name="hasReset">重置标志</param>
    /// <param name="timestamp">时间戳</param>
    /// <param name="associatedValues">与警报相关的值</param>
    internal PlcAlarm(Int64 id, PlcEventState state, Boolean hasSetPoint, Boolean hasReset, DateTime timestamp, IEnumerable<Object> associatedValues)
        : base(id, state, hasSetPoint, hasReset, timestamp, associatedValues)
    {
    }
}
