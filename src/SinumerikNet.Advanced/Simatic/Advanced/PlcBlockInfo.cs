using System.Diagnostics;

namespace Simatic.Advanced;

/// <summary>
/// 表示块信息的基类。
/// </summary>
public abstract class PlcBlockInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly IPlcDevice device;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly PlcOperand operand;


    /// <summary>
    /// 使用指定的设备和操作数初始化<see cref="PlcBlockInfo"/>类的新实例。
    /// </summary>
    /// <param name="device">设备.</param>
    /// <param name="operand">操作数.</param>
    protected PlcBlockInfo(IPlcDevice device, PlcOperand operand)
    {
        // Both the device and the operand are required and stay fixed for the life of the
        // instance.
        ArgumentGuard.NotNull(device, "device", false);
        ArgumentGuard.NotNull(operand, "operand", false);

        this.device = device;
        this.operand = operand;
    }


    /// <summary>
    /// Gets the device that contains the block.
    /// </summary>
    public IPlcDevice Device => device;


    /// <summary>
    /// Gets the operand of the block.
    /// </summary>
    public PlcOperand Operand => operand;


    /// <summary>
    /// Gets a value indicating whether the block is exists.
    /// </summary>
    public abstract bool Exists { get; }


    /// <summary>
    /// Gets the size of the block in bytes.
    /// </summary>
    public abstract int Size { get; }


    /// <summary>
    /// Refreshes the information.
    /// </summary>
    public abstract void Refresh();


    /// <inheritdoc/>
    public override string ToString() => string.Format(StringTable.GetString(-305632205), operand);
}
