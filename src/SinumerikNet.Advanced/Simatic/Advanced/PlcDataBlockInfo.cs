using System;
using System.Diagnostics;

namespace Simatic.Advanced;

/// <summary>
/// The block information of a data block (DB): whether it exists on the device and its length in bytes.
/// </summary>
public sealed class PlcDataBlockInfo : PlcBlockInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Func<PlcOperand, int?> readLength;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? length;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlcDataBlockInfo"/> class and reads the length of the block.
    /// </summary>
    /// <param name="device">The device that holds the block.</param>
    /// <param name="operand">The operand of the block.</param>
    /// <param name="readLength">Reads the length of the block from the device; <see langword="null"/> if the block does not exist.</param>
    internal PlcDataBlockInfo(IPlcDevice device, PlcOperand operand, Func<PlcOperand, int?> readLength)
        : base(device, operand)
    {
        ArgumentGuard.NotNull(readLength, nameof(readLength), false);

        this.readLength = readLength;
        this.Refresh();
    }

    /// <summary>Gets a value indicating whether the block exists on the device.</summary>
    public override bool Exists => this.length.HasValue;

    /// <summary>Gets the length of the block in bytes; 0 if it does not exist.</summary>
    public override int Size => this.length ?? 0;

    /// <summary>Reads the length of the block again from the device.</summary>
    public override void Refresh()
    {
        this.length = this.readLength(this.Operand);
    }
}
