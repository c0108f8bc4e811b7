/*
 * Immutable value holding a memory area, an offset and an offset flag, each exposed through an
 * accessor method.
 */
using System;
using System.Diagnostics;

internal readonly struct OperandSpec
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MemoryArea _area;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int _offset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _allowAnyOffset;

    public OperandSpec(MemoryArea area, int offset = 0, bool allowAnyOffset = true)
    {
        // A non-default area is accepted only with offset 0 and allowAnyOffset true. For example,
        // such an area with offset 4 throws, while the default area accepts any offset and flag.
        if (area != default(MemoryArea) && !(offset == 0 & allowAnyOffset))
        {
            throw new ArgumentException(StringTable.GetString(-305629830));
        }

        _area = area;
        _offset = offset;
        _allowAnyOffset = allowAnyOffset;
    }

    public MemoryArea Area()
    {
        return _area;
    }

    public int Offset()
    {
        return _offset;
    }

    public bool AllowAnyOffset()
    {
        return _allowAnyOffset;
    }
}
