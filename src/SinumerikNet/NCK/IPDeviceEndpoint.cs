/*
 * Describes an NCK device reached over IP. It holds an address and an MPI address that falls back
 * to an adjustable default of 13 until one is set explicitly, and every effective change raises
 * Changed through RaiseChanged.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Sinumerik.Advanced;

public class IPDeviceEndpoint : NckDeviceEndpoint
{
	public const int DefaultNckMpiAddess = 13;

	public const int MaxNckMpiAddress = 126;

	public const int MinNckMpiAddress = 0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IPAddress _address;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _defaultNckMpiAddress;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int? _nckMpiAddress;

	public virtual IPAddress Address
	{
		get
		{
			return _address;
		}
		set
		{
			ArgumentGuard.NotNull(value, StringTable.GetString(-305629073), false);
			// Setting an equal address does nothing and raises no event.
			if (!_address.Equals(value))
			{
				_address = value;
				RaiseChanged();
			}
		}
	}

	public override AddressFamily AddressFamily => _address.AddressFamily;

	public bool IsCustomNckMpiAddress => _nckMpiAddress.HasValue;

	public int NckMpiAddress
	{
		get
		{
			// An explicit value overrides the default, and SetDefaultMpiAddress can still change
			// the default without affecting an explicit value.
			return _nckMpiAddress ?? _defaultNckMpiAddress;
		}
		set
		{
			ArgumentGuard.InRange<int>(value, StringTable.GetString(-305629073), 0, MaxNckMpiAddress);
			// While the field is null this comparison is true, so setting even 13 for the first
			// time stores it, makes IsCustomNckMpiAddress true and raises Changed.
			if (_nckMpiAddress != value)
			{
				_nckMpiAddress = value;
				RaiseChanged();
			}
		}
	}

	public IPDeviceEndpoint(IPAddress address)
		: this()
	{
		ArgumentGuard.NotNull(address, StringTable.GetString(-305630954), false);
		_address = address;
	}

	/// <summary>
	/// IPAddress.Parse throws on text that is not a valid address.
	/// </summary>
	public IPDeviceEndpoint(string address)
		: this(IPAddress.Parse(address))
	{
	}

	private IPDeviceEndpoint()
	{
		_defaultNckMpiAddress = 13;
	}

	internal int GetDefaultMpiAddress()
	{
		return _defaultNckMpiAddress;
	}

	internal void SetDefaultMpiAddress(int value)
	{
		if (_defaultNckMpiAddress != value)
		{
			_defaultNckMpiAddress = value;
			RaiseChanged();
		}
	}

	internal virtual string AddressText()
	{
		return Address.ToString();
	}

	public override int GetHashCode()
	{
		int num = _address.GetHashCode();
		// Only an explicitly set MPI address enters the hash; the default does not.
		if (_nckMpiAddress.HasValue)
		{
			num ^= _nckMpiAddress.Value;
		}
		return num;
	}

	public override string ToString()
	{
		return string.Format(StringTable.GetString(-305641324), _address, NckMpiAddress);
	}
}
