/*
 * Indexes block information by its operand, so a block's details can be looked up by PlcOperand;
 * null items are rejected when their key is extracted.
 */
using System.Collections.ObjectModel;

namespace Simatic.Advanced;

/// <summary>
/// 提供对块信息的快速访问索引的视图。
/// </summary>
public class PlcBlockInfoCollection : KeyedCollection<PlcOperand, PlcBlockInfo>
{
    internal PlcBlockInfoCollection()
    {
    }

    /// <summary>
    /// 当实现时，从指定元素提取键。
    /// </summary>
    protected override PlcOperand GetKeyForItem(PlcBlockInfo item)
    {
        ArgumentGuard.NotNull(item, nameof(item), false);
        return item.Operand;
    }
}
