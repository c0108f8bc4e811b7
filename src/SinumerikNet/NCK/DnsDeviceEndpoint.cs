/*
 * Describes a device endpoint addressed by host name rather than by IP address. The base is built
 * with IPAddress.Any, and the address members inherited from IPDeviceEndpoint throw
 * NotSupportedException. The host name feeds AddressText, the hash code and ToString.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Sinumerik.Advanced;
public class DnsDeviceEndpoint : IPDeviceEndpoint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _hostName;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override IPAddress Address
	{
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override AddressFamily AddressFamily
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public string HostName
	{
		get
		{
			return _hostName;
		}
		set
		{
			ArgumentGuard.NotNull(value, StringTable.GetString(-305629073));
			// Names that differ only in case count as unchanged, so they neither replace the
			// stored name nor raise Changed.
			if (!string.Equals(_hostName, value, StringComparison.OrdinalIgnoreCase))
			{
				_hostName = value;
				RaiseChanged();
			}
		}
	}

	public DnsDeviceEndpoint(string hostName)
		: base(IPAddress.Any)
	{
		SetHostName(hostName);
	}

	[SpecialName]
	internal override string AddressText()
	{
		return _hostName;
	}

	public void DiscardResolvedAddress()
	{
		throw new NotSupportedException();
	}

	public override int GetHashCode()
	{
		// The base hash, which covers the placeholder address and any explicit MPI address, is
		// combined with the host name's hash.
		return base.GetHashCode() ^ _hostName.GetHashCode();
	}

	public override string ToString()
	{
		return string.Format(StringTable.GetString(-305631022), _hostName, base.ToString());
	}

	private void SetHostName(string hostName)
	{
		ArgumentGuard.NotNull(hostName, StringTable.GetString(-305630941));
		// Surrounding whitespace is removed before the name is stored.
		_hostName = hostName.Trim();
	}
}
