using System;
using System.Diagnostics;

/// <summary>
/// One ISO transport frame (COTP TPDU, RFC 905), as read after its TPKT header.
/// </summary>
internal readonly struct Frame
{
	/// <summary>Connection request TPDU code.</summary>
	public const byte ConnectRequest = 0xE0;

	/// <summary>Connection confirm TPDU code.</summary>
	public const byte ConnectConfirm = 0xD0;

	/// <summary>Disconnect request TPDU code.</summary>
	public const byte DisconnectRequest = 0x80;

	/// <summary>Data TPDU code.</summary>
	public const byte DataTransfer = 0xF0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReadOnlyMemory<byte> data;

	/// <summary>
	/// Initializes a new instance of the <see cref="Frame" /> struct over the TPDU bytes.
	/// </summary>
	public Frame(ReadOnlyMemory<byte> data)
	{
		if (data.Length < 2 || data.Span[0] + 1 > data.Length)
		{
			throw new System.IO.InvalidDataException();
		}
		this.data = data;
	}

	/// <summary>
	/// Gets the TPDU bytes (length indicator first).
	/// </summary>
	public ReadOnlyMemory<byte> GetData()
	{
		return this.data;
	}

	/// <summary>
	/// Gets the TPDU code (the high nibble of the second byte).
	/// </summary>
	public byte GetCode()
	{
		return (byte)(this.data.Span[1] & 0xF0);
	}

	/// <summary>
	/// Gets the user data that follows the TPDU header.
	/// </summary>
	public ReadOnlyMemory<byte> GetPayload()
	{
		return this.data.Slice(this.data.Span[0] + 1);
	}

	/// <summary>
	/// Gets a value indicating whether this is a connection request.
	/// </summary>
	public bool IsRequest()
	{
		return this.GetCode() == ConnectRequest;
	}

	/// <summary>
	/// Gets a value indicating whether this is a connection confirm.
	/// </summary>
	public bool IsResponse()
	{
		return this.GetCode() == ConnectConfirm;
	}

	/// <summary>
	/// Gets a value indicating whether this is a disconnect request.
	/// </summary>
	public bool IsClose()
	{
		return this.GetCode() == DisconnectRequest;
	}

	/// <summary>
	/// Gets a value indicating whether this is a data TPDU.
	/// </summary>
	public bool IsData()
	{
		return this.GetCode() == DataTransfer && this.data.Span[0] >= 2;
	}

	/// <summary>
	/// Gets a value indicating whether this data TPDU is the last of its message (EOT bit).
	/// </summary>
	public bool IsFinal()
	{
		return this.IsData() && (this.data.Span[2] & 0x80) != 0;
	}
}
