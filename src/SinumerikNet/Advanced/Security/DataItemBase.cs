using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

/// <summary>
/// Represents one license of a feature set: its limits, its dates and the conditions that keep it from being in force.
/// </summary>
/// <remarks>
/// The limits come in three pairs: A counts instances, B counts minutes of process runtime and C counts days since
/// the first use. For each, <c>HasLimit</c> tells whether the license sets it, <c>GetLimit</c> gives it,
/// <c>GetBaseOffset</c> gives the amount used and <c>GetRemaining</c> what is left.
/// </remarks>
internal abstract class DataItemBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly object syncRoot = new object();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EventHandler valueChanged;

	/// <summary>
	/// Occurs when the content of the license changed.
	/// </summary>
	public event EventHandler ValueChanged
	{
		add { this.valueChanged += value; }
		remove { this.valueChanged -= value; }
	}

	/// <summary>Gets the object to lock on while reading the license.</summary>
	/// <returns>The lock object.</returns>
	public object GetSyncRoot()
	{
		return this.syncRoot;
	}

	/// <summary>Gets the serial number of the license.</summary>
	/// <returns>The serial number.</returns>
	public abstract long GetRawTicks();

	/// <summary>Gets a value indicating whether the license is an evaluation license.</summary>
	/// <returns><see langword="true"/> for an evaluation license.</returns>
	public abstract bool IsValid();

	/// <summary>Gets a value indicating whether the license is a subscription.</summary>
	/// <returns><see langword="true"/> for a subscription.</returns>
	public abstract bool IsWritable();

	/// <summary>Gets the name of the licensee.</summary>
	/// <returns>The name, or <see langword="null"/>.</returns>
	public abstract string GetName();

	/// <summary>Gets the date the support of the license ends.</summary>
	/// <returns>The date, or <see cref="DateTime.MaxValue"/> if support does not end.</returns>
	public abstract DateTime GetTimestamp();

	/// <summary>Gets the descriptor of the license.</summary>
	/// <returns>The descriptor, or <see langword="null"/>.</returns>
	public abstract LicenseDescriptor GetDataType();

	/// <summary>Gets the parts that identify this computer.</summary>
	/// <returns>The bytes of each part.</returns>
	public abstract IEnumerable<byte[]> GetChunks();

	/// <summary>Gets a value indicating whether the license belongs to this computer.</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public abstract bool IsSecured();

	/// <summary>Gets the number of instances counted against limit A.</summary>
	/// <returns>The count.</returns>
	public virtual short GetBaseOffsetA()
	{
		return 0;
	}

	/// <summary>Gets the minutes of runtime counted against limit B.</summary>
	/// <returns>The minutes.</returns>
	public virtual short GetBaseOffsetB()
	{
		return 0;
	}

	/// <summary>Gets the days of use counted against limit C.</summary>
	/// <returns>The days.</returns>
	public virtual short GetBaseOffsetC()
	{
		return 0;
	}

	/// <summary>Gets a value indicating whether the license limits the instances (A).</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool HasLimitA()
	{
		return false;
	}

	/// <summary>Gets a value indicating whether the license limits the runtime (B).</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool HasLimitB()
	{
		return false;
	}

	/// <summary>Gets a value indicating whether the license limits the days of use (C).</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool HasLimitC()
	{
		return false;
	}

	/// <summary>Gets limit A: the instances allowed.</summary>
	/// <returns>The limit, or <see cref="short.MaxValue"/> if there is none.</returns>
	public virtual short GetLimitA()
	{
		return short.MaxValue;
	}

	/// <summary>Gets limit B: the minutes of runtime allowed.</summary>
	/// <returns>The limit, or <see cref="short.MaxValue"/> if there is none.</returns>
	public virtual short GetLimitB()
	{
		return short.MaxValue;
	}

	/// <summary>Gets limit C: the days of use allowed.</summary>
	/// <returns>The limit, or <see cref="short.MaxValue"/> if there is none.</returns>
	public virtual short GetLimitC()
	{
		return short.MaxValue;
	}

	/// <summary>Gets the instances left under limit A.</summary>
	/// <returns>The instances left.</returns>
	public virtual short GetRemainingA()
	{
		return (short)Math.Max(0, this.GetLimitA() - this.GetBaseOffsetA());
	}

	/// <summary>Gets the minutes left under limit B.</summary>
	/// <returns>The minutes left.</returns>
	public virtual short GetRemainingB()
	{
		return (short)Math.Max(0, this.GetLimitB() - this.GetBaseOffsetB());
	}

	/// <summary>Gets the days left under limit C.</summary>
	/// <returns>The days left.</returns>
	public virtual short GetRemainingC()
	{
		return (short)Math.Max(0, this.GetLimitC() - this.GetBaseOffsetC());
	}

	/// <summary>Gets a value indicating whether the license has an expiry date.</summary>
	/// <returns><see langword="true"/> if it has.</returns>
	public virtual bool HasExpiry()
	{
		return false;
	}

	/// <summary>Gets the expiry date of the license.</summary>
	/// <returns>The date, or <see cref="DateTime.MaxValue"/> if it does not expire.</returns>
	public virtual DateTime GetExpiryTime()
	{
		return DateTime.MaxValue;
	}

	/// <summary>Gets a value indicating whether the license has a support end date.</summary>
	/// <returns><see langword="true"/> if it has.</returns>
	public virtual bool HasValidTimestamp()
	{
		return false;
	}

	/// <summary>Gets the time the license was issued.</summary>
	/// <returns>The time, or <see cref="DateTime.MinValue"/> if it is not known.</returns>
	public virtual DateTime GetCreatedTime()
	{
		return DateTime.MinValue;
	}

	/// <summary>Gets the time the state of the license was last computed.</summary>
	/// <returns>The time.</returns>
	public virtual DateTime GetLastUpdateTime()
	{
		return DateTime.Now;
	}

	/// <summary>Gets a value indicating whether the license states whether it is an evaluation license.</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool CanRead()
	{
		return false;
	}

	/// <summary>Gets a value indicating whether the license states whether it is a subscription.</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool CanWrite()
	{
		return false;
	}

	/// <summary>Gets a value indicating whether the license names a machine code.</summary>
	/// <returns><see langword="true"/> if it does.</returns>
	public virtual bool HasNonZeroValue()
	{
		return false;
	}

	/// <summary>Gets the machine code the license names.</summary>
	/// <returns>The machine code, or <see langword="null"/>.</returns>
	public virtual byte[] GetRawBytes()
	{
		return null;
	}

	/// <summary>Gets the machine code the license names, in base64.</summary>
	/// <returns>The machine code, or <see langword="null"/>.</returns>
	public virtual string GetValueBase64()
	{
		byte[] bytes = this.GetRawBytes();
		return bytes == null ? null : Convert.ToBase64String(bytes);
	}

	/// <summary>Tests whether a numbered feature (1 is the first) is part of the license.</summary>
	/// <param name="index">The number of the feature.</param>
	/// <returns><see langword="true"/> if it is.</returns>
	public virtual bool IsIndexValid(int index)
	{
		return false;
	}

	/// <summary>Gets a value indicating whether the license is locked to its current use.</summary>
	/// <returns><see langword="true"/> if it is.</returns>
	public virtual bool IsLocked()
	{
		return false;
	}

	/// <summary>Gets the version of the license format.</summary>
	/// <returns>The version, 1 or higher.</returns>
	public virtual int GetVersion()
	{
		return 1;
	}

	/// <summary>Gets the message shown if the license is not in force.</summary>
	/// <returns>The message, or <see langword="null"/> for the default message.</returns>
	public virtual string GetStatusDescription()
	{
		return null;
	}

	/// <summary>Gets the properties of the license.</summary>
	/// <returns>The properties by name.</returns>
	public virtual IReadOnlyDictionary<string, object> GetProperties()
	{
		return new ReadOnlyDictionary<string, object>(new Dictionary<string, object>());
	}

	/// <summary>Gets the attributes of the license.</summary>
	/// <returns>The attributes by name.</returns>
	public virtual IReadOnlyDictionary<string, object> GetAttributes()
	{
		return new ReadOnlyDictionary<string, object>(new Dictionary<string, object>());
	}

	/// <summary>Gets the conditions that keep the license from being in force.</summary>
	/// <returns>The conditions found; 0 if the license is in force.</returns>
	public virtual DataItem GetFlags()
	{
		DataItem flags = default;
		if (this.HasNonZeroValue() && !this.IsSecured())
		{
			flags |= DataItem.MachineMismatch;
		}

		if (this.HasExpiry() && DateTime.UtcNow > this.GetExpiryTime().ToUniversalTime())
		{
			flags |= DataItem.Expired;
		}

		if (this.HasLimitA() && this.GetBaseOffsetA() > this.GetLimitA())
		{
			flags |= DataItem.InstancesExceeded;
		}

		if (this.HasLimitB() && this.GetBaseOffsetB() >= this.GetLimitB())
		{
			flags |= DataItem.RuntimeExceeded;
		}

		if (this.HasLimitC() && this.GetBaseOffsetC() > this.GetLimitC())
		{
			flags |= DataItem.UsageDaysExceeded;
		}

		return flags;
	}

	/// <summary>Gets a value indicating whether nothing but notices keeps the license from being in force.</summary>
	/// <returns><see langword="true"/> if the license is in force.</returns>
	public virtual bool HasNoFlags()
	{
		return (this.GetFlags() & ~DataItem.Notice) == 0;
	}

	/// <summary>Gets a value indicating whether the license ran out: a date, runtime, day or use limit is reached.</summary>
	/// <returns><see langword="true"/> if it ran out.</returns>
	public virtual bool IsFullyReady()
	{
		const DataItem RanOut = DataItem.Expired | DataItem.RuntimeExceeded | DataItem.CumulativeRuntimeExceeded
			| DataItem.UsageDaysExceeded | DataItem.UniqueUsageDaysExceeded | DataItem.ExecutionsExceeded;
		return (this.GetFlags() & RanOut) != 0;
	}

	/// <summary>Clears what the license computed before; the base keeps nothing to clear.</summary>
	public virtual void Reset()
	{
	}

	/// <summary>Raises <see cref="ValueChanged"/>.</summary>
	/// <param name="e">The event data.</param>
	protected virtual void OnValueChanged(EventArgs e)
	{
		this.valueChanged?.Invoke(this, e);
	}
}
