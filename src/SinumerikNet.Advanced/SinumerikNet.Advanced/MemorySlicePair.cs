/*
 * Carries two optional read-only byte segments, each with an integer offset, as one immutable
 * value. The constructor stores its four arguments unchanged and the accessors return them as
 * given.
 */
using System;

internal readonly struct MemorySlicePair
{
	/// <summary>
	/// Nothing checks an offset against its segment's length, and a null segment stays null rather
	/// than becoming empty memory.
	/// </summary>
	public MemorySlicePair(ReadOnlyMemory<byte>? first, ReadOnlyMemory<byte>? second, int firstOffset, int secondOffset)
	{
		this.first = first;
		this.second = second;
		this.firstOffset = firstOffset;
		this.secondOffset = secondOffset;
	}

	public ReadOnlyMemory<byte>? FirstSegment()
	{
		return this.first;
	}

	public ReadOnlyMemory<byte>? SecondSegment()
	{
		return this.second;
	}

	public int FirstOffset()
	{
		return this.firstOffset;
	}

	public int SecondOffset()
	{
		return this.secondOffset;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ReadOnlyMemory<byte>? first;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ReadOnlyMemory<byte>? second;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int firstOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int secondOffset;
}
