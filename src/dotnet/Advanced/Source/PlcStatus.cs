/*
 * Tracks the status of an S7 job, made up of a status code, a socket error code, an inner
 * exception and the type that caused it, and raises Changed with a fresh time stamp when any of
 * these changes. Through ISupportInitialize, changes made between BeginInit and EndInit go into
 * pending fields and are committed together, raising one notification. The GetEffective methods
 * and CreateEffectiveException read the pending values while a batch is open and the committed
 * ones otherwise. Static helpers turn codes into display text and map older error and result codes
 * onto PlcStatusCode.
 */
namespace Simatic.Advanced
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Net.Sockets;
	using System.Threading;
	/// <summary>
	/// Provides common information about the status of the current S7 job.
	/// </summary>
	public class PlcStatus : IPlcStatusProvider, ISupportInitialize
	{
		/// <summary>
		/// Committed status code; it only changes through SetCode, EndInit, CopyFrom or the
		/// constructor default.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlcStatusCode _code;

		/// <summary>
		/// Cached result of the Exception getter. OnUpdate and EndInit set it to null so the next
		/// read rebuilds it from the current fields.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlcException _exception;

		/// <summary>
		/// True once a setter has run inside an initialization batch. The pending fields are then
		/// complete and take priority in the GetEffective methods.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean _hasPending;

		/// <summary>
		/// Nesting depth of BeginInit calls. EndInit commits only when this drops back to zero.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _initializeCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean _isInitializing;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Exception _innerException;

		/// <summary>
		/// Pending counterparts of the committed fields. SetPending fills all four together, so a
		/// batch that changes a single property still commits the others unchanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlcStatusCode _pendingCode;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Exception _pendingInnerException;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _pendingSocketCode;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlcType _pendingType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _socketCode;

		/// <summary>
		/// Local time of the last committed change, set in OnUpdate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _timeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlcType _type;
		/// <summary>
		/// Backing delegate for Changed. It is updated through compare-and-swap rather than a lock.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EventHandler _changed;

		/// <summary>
		/// Creates a new instance of the PlcStatus class.
		/// </summary>
		public PlcStatus() { }

		/// <summary>
		/// Occurs when the status has changed.
		/// </summary>
		public event EventHandler Changed
		{
			add
			{
				// Lock-free add: combine against a snapshot and publish it only if _changed still
				// equals that snapshot; otherwise retry with the value another thread stored.
				var handler = _changed;
				EventHandler assumed;
				do
				{
					assumed = handler;
					var combined = (EventHandler)Delegate.Combine(assumed, value);
					handler = Interlocked.CompareExchange(ref _changed, combined, assumed);
				} while (handler != assumed);
			}
			remove
			{
				// Same compare-and-swap loop as add, using Delegate.Remove. Removing a handler
				// that was never added leaves the list as it was.
				var handler = _changed;
				EventHandler assumed;
				do
				{
					assumed = handler;
					var removed = (EventHandler)Delegate.Remove(assumed, value);
					handler = Interlocked.CompareExchange(ref _changed, removed, assumed);
				} while (handler != assumed);
			}
		}
		/// <summary>
		/// Gets the status code.
		/// </summary>
		public PlcStatusCode Code
		{
			get
			{
				return _code;
			}
		}
		/// <summary>
		/// Gets the associated exception or <c>null</c> if no exception has been occured.
		/// </summary>
		public PlcException Exception
		{
			get
			{
				// Builds the exception lazily from the committed fields and reuses it until the
				// next update clears the cache.
				if (_exception == null)
				{
					var socketCode = _socketCode;
					var innerException = _innerException;
					var socketException = innerException as SocketException;
					// Reconciles the two socket sources. If the inner exception is a
					// SocketException and no code is set, its ErrorCode is used. If a code is set
					// but no SocketException exists, one is created from the code; for example,
					// socketCode 42 with a null inner exception yields new SocketException(42).
					if (socketException != null && socketCode == 0)
					{
						socketCode = socketException.ErrorCode;
					}
					else if (socketException == null && socketCode != 0)
					{
						innerException = new SocketException(socketCode);
					}
					_exception = new PlcException(_code, socketCode, innerException, _type);
				}
				return _exception;
			}
		}
		/// <summary>
		/// Gets the associated exception that has initially causes the current status.
		/// </summary>
		public Exception InnerException
		{
			get
			{
				return _innerException;
			}
		}
		/// <summary>
		/// Gets the socket code.
		/// </summary>
		public Int32 SocketCode
		{
			get
			{
				return _socketCode;
			}
		}
		/// <summary>
		/// Gets the text of the current status.
		/// </summary>
		public string Text
		{
			get
			{
				string str = GetText(_code, _socketCode, _type);
				// The inner exception's message is appended after a separator from the string
				// table. The code text itself never depends on the inner exception.
				if (_innerException != null)
				{
					str = str + StringTable.GetString(-305630113) + _innerException.Message;
				}
				return str;
			}
		}
		PlcStatus IPlcStatusProvider.Status
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Gets the time stamp of the last status update.
		/// </summary>
		public DateTime TimeStamp
		{
			get
			{
				return _timeStamp;
			}
		}
		/// <summary>
		/// Gets the type of the object that has initially causes the current status.
		/// </summary>
		public PlcType Type
		{
			get
			{
				return _type;
			}
		}
		internal PlcStatusCode GetEffectiveCode()
		{
			// While a batch holds pending values, these report what EndInit will commit rather
			// than what is committed.
			if (_hasPending)
			{
				return _pendingCode;
			}
			return _code;
		}
		internal void SetCode(PlcStatusCode value)
		{
			// Inside a batch, the current effective values are snapshotted first and only then is
			// one of them overwritten. Earlier pending edits survive because GetEffective already
			// returns them. No event is raised until EndInit.
			if (_isInitializing)
			{
				SetPending();
				_pendingCode = value;
				_hasPending = true;
				return;
			}
			// Outside a batch, setting an equal value is a no-op, so Changed fires only on real
			// changes. The same rule holds for the other setters.
			if (_code != value)
			{
				_code = value;
				OnUpdate();
			}
		}
		/// <summary>
		/// Builds a new exception each call and never touches the cache. It uses the same socket
		/// reconciliation as the Exception getter, but on pending values when a batch has any.
		/// </summary>
		internal PlcException CreateEffectiveException()
		{
			var socketCode = _socketCode;
			var innerException = _innerException;
			if (_hasPending)
			{
				socketCode = _pendingSocketCode;
				innerException = _pendingInnerException;
			}
			var socketException = innerException as SocketException;
			if (socketException != null && socketCode == 0)
			{
				socketCode = socketException.ErrorCode;
			}
			else if (socketException == null && socketCode != 0)
			{
				innerException = new SocketException(socketCode);
			}
			var code = _code;
			var type = _type;
			if (_hasPending)
			{
				code = _pendingCode;
				type = _pendingType;
			}
			return new PlcException(code, socketCode, innerException, type);
		}
		internal Exception GetEffectiveInnerException()
		{
			if (_hasPending)
			{
				return _pendingInnerException;
			}
			return _innerException;
		}
		internal void SetInnerException(Exception value)
		{
			if (_isInitializing)
			{
				SetPending();
				_pendingInnerException = value;
				_hasPending = true;
				return;
			}
			if (_innerException != value)
			{
				_innerException = value;
				OnUpdate();
			}
		}
		internal Int32 GetEffectiveSocketCode()
		{
			if (_hasPending)
			{
				return _pendingSocketCode;
			}
			return _socketCode;
		}
		internal void SetSocketCode(Int32 value)
		{
			if (_isInitializing)
			{
				SetPending();
				_pendingSocketCode = value;
				_hasPending = true;
				return;
			}
			if (_socketCode != value)
			{
				_socketCode = value;
				OnUpdate();
			}
		}
		internal string GetEffectiveText()
		{
			// Computes the text from the effective code, socket code and type, without the
			// inner-exception suffix that Text adds.
			var code = _code;
			var socketCode = _socketCode;
			var type = _type;
			if (_hasPending)
			{
				code = _pendingCode;
				socketCode = _pendingSocketCode;
				type = _pendingType;
			}
			return GetText(code, socketCode, type);
		}
		internal PlcType GetEffectiveType()
		{
			if (_hasPending)
			{
				return _pendingType;
			}
			return _type;
		}
		internal void SetType(PlcType value)
		{
			if (_isInitializing)
			{
				SetPending();
				_pendingType = value;
				_hasPending = true;
				return;
			}
			if (_type != value)
			{
				_type = value;
				OnUpdate();
			}
		}
		/// <summary>
		/// Returns the text of the current status.
		/// </summary>
		/// <param name="code">The status code.</param>
		/// <returns>The text.</returns>
		public static string GetText(PlcStatusCode code)
		{
			return GetText(code, 0);
		}
		/// <summary>
		/// Returns the text of the current status.
		/// </summary>
		/// <param name="code">The status code.</param>
		/// <param name="socketCode">The socket code.</param>
		/// <returns>The text.</returns>
		public static string GetText(PlcStatusCode code, Int32 socketCode)
		{
			return GetText(code, socketCode, null);
		}
		/// <summary>
		/// Returns the text of the current status.
		/// </summary>
		/// <param name="code">The status code.</param>
		/// <param name="socketCode">The socket code.</param>
		/// <param name="type">The type.</param>
		/// <returns>The text.</returns>
		public static string GetText(PlcStatusCode code, Int32 socketCode, PlcType type)
		{
			// Chain of equality tests mapping each known code to its string-table text. The first
			// match wins, and unmatched codes fall through to a formatted message carrying the
			// numeric code.
			if (code == PlcStatusCode.AccessMode)
			{
				return StringTable.GetString(-305635313);
			}
			if (code == PlcStatusCode.AlreadyOpened)
			{
				return StringTable.GetString(-305635253);
			}
			if (code == PlcStatusCode.BadDataCount)
			{
				return StringTable.GetString(-305635189);
			}
			if (code == PlcStatusCode.BadDataType)
			{
				return StringTable.GetString(-305635092);
			}
			if (code == PlcStatusCode.BlockNotFound)
			{
				return StringTable.GetString(-305635025);
			}
			if (code == PlcStatusCode.CpuNotFound)
			{
				return StringTable.GetString(-305635043);
			}
			if (code == PlcStatusCode.DemoOver)
			{
				return StringTable.GetString(-305634999);
			}
			if (code == PlcStatusCode.General)
			{
				return StringTable.GetString(-305634908);
			}
			if (code == PlcStatusCode.MemoryError)
			{
				return StringTable.GetString(-305634939);
			}
			if (code == PlcStatusCode.NoData)
			{
				// Without a type this returns a fixed message; with one, it formats the type's
				// start and end addresses into the text.
				if (type == null)
				{
					return StringTable.GetString(-305634830);
				}
				return string.Format(StringTable.GetString(-305635796), type.Address, type.EndAddress);
			}
			// A raw value of zero shares the Success text whether or not it is a named member.
			if (((Int32)code) == 0 || code == PlcStatusCode.Success)
			{
				return StringTable.GetString(-305635734);
			}
			if (code == PlcStatusCode.NoResource)
			{
				return StringTable.GetString(-305635770);
			}
			if (code == PlcStatusCode.NotYetProcessed)
			{
				return StringTable.GetString(-305635685);
			}
			if (code == PlcStatusCode.PcBufferSize)
			{
				return StringTable.GetString(-305635588);
			}
			if (code == PlcStatusCode.PcS7DataTypeBadRelation)
			{
				return StringTable.GetString(-305635582);
			}
			if (code == PlcStatusCode.RangeError)
			{
				return StringTable.GetString(-305635415);
			}
			if (code == PlcStatusCode.ReferenceNotOpen)
			{
				return StringTable.GetString(-305635428);
			}
			if (code == PlcStatusCode.SocketError)
			{
				// Formats both the numeric socket code and the system message that SocketException
				// gives for it.
				return string.Format(StringTable.GetString(-305636306), socketCode, new SocketException(socketCode).Message);
			}
			if (code == PlcStatusCode.NoBitArraySupport)
			{
				return StringTable.GetString(-305636248);
			}
			if (code == PlcStatusCode.Timeout)
			{
				return StringTable.GetString(-305636269);
			}
			if (code == PlcStatusCode.TypeNotSupported)
			{
				return StringTable.GetString(-305636176);
			}
			if (code == PlcStatusCode.BadReference)
			{
				return StringTable.GetString(-305636100);
			}
			return string.Format(StringTable.GetString(-305636043), (Int32)code);
		}
		void ISupportInitialize.BeginInit()
		{
			// Each call deepens the nesting, so inner Begin/End pairs inside an outer batch do not
			// commit early.
			_isInitializing = true;
			Interlocked.Increment(ref _initializeCount);
		}
		void ISupportInitialize.EndInit()
		{
			// Only the outermost EndInit commits. If nothing was set during the batch, no event is
			// raised and the time stamp stays as it was.
			if (Interlocked.Decrement(ref _initializeCount) == 0)
			{
				try
				{
					if (_hasPending)
					{
						_code = _pendingCode;
						_innerException = _pendingInnerException;
						_socketCode = _pendingSocketCode;
						_type = _pendingType;
						// The cached exception is cleared here as well as in OnUpdate, so it is
						// gone before Changed handlers run.
						_exception = null;
						OnUpdate();
					}
				}
				finally
				{
					// The flags are reset in finally, so a throwing Changed handler still leaves
					// the object out of batch mode.
					_hasPending = false;
					_isInitializing = false;
				}
			}
		}
		/// <summary>
		/// Returns a <see cref="string" /> that represents the current <see cref="object" />.
		/// </summary>
		/// <returns>A <see cref="string" /> that represents the current <see cref="object" />.</returns>
		public override string ToString()
		{
			// The type is included in the text only when one is set; otherwise the shorter format
			// is used.
			if (_type != null)
			{
				return string.Format(StringTable.GetString(-305636018), (Int32)_code, Text, _type);
			}
			return string.Format(StringTable.GetString(-305635931), (Int32)_code, Text);
		}
		internal PlcStatus Clone()
		{
			// Copies committed, pending and cached values plus the time stamp. The initialization
			// counter, the batch flag and the Changed handlers are not copied, so the clone starts
			// outside any batch with no subscribers.
			var target = new PlcStatus();
			target._code = _code;
			target._pendingCode = _pendingCode;
			target._exception = _exception;
			target._hasPending = _hasPending;
			target._innerException = _innerException;
			target._pendingInnerException = _pendingInnerException;
			target._socketCode = _socketCode;
			target._pendingSocketCode = _pendingSocketCode;
			target._timeStamp = _timeStamp;
			target._type = _type;
			target._pendingType = _pendingType;
			return target;
		}
		internal void CopyFrom(PlcStatus other)
		{
			// Throws through ArgumentGuard when other is null. It assigns fields directly, so no
			// Changed event fires and the copied time stamp is kept.
			ArgumentGuard.ArgumentNotNull(other, StringTable.GetString(-305633353), false);
			_code = other._code;
			_pendingCode = other._pendingCode;
			_exception = other._exception;
			_hasPending = other._hasPending;
			_innerException = other._innerException;
			_pendingInnerException = other._pendingInnerException;
			_socketCode = other._socketCode;
			_pendingSocketCode = other._pendingSocketCode;
			_timeStamp = other._timeStamp;
			_type = other._type;
			_pendingType = other._pendingType;
		}
		internal static PlcStatusCode ConvertLegacyCode(ErrorClass plcErrorCode, PlcError socketError)
		{
			// A nonzero socket error takes priority and is cast straight to a status code.
			// Otherwise the PLC error class is cast, with zero mapping to NoError.
			if (((UInt16)socketError) != 0)
			{
				return (PlcStatusCode)socketError;
			}
			if (((Byte)plcErrorCode) == 0)
			{
				return PlcStatusCode.NoError;
			}
			if (((Byte)plcErrorCode) != 0)
			{
				return (PlcStatusCode)plcErrorCode;
			}
			return PlcStatusCode.NoError;
		}
		internal static PlcStatusCode ConvertLegacyCodeWithResponse(ErrorClass plcErrorCode, PlcError socketError, ResultCode? returnValue)
		{
			// Without a result code this is the legacy mapping. Success becomes NoError and
			// ObjectDoesNotExist becomes NoData. Any other nonzero result is used only if the
			// legacy mapping gives zero; otherwise the legacy code wins.
			if (returnValue.HasValue == false)
			{
				return ConvertLegacyCode(plcErrorCode, socketError);
			}
			if (returnValue.Value == ResultCode.Success)
			{
				return PlcStatusCode.NoError;
			}
			if (returnValue.Value == ResultCode.ObjectDoesNotExist)
			{
				return PlcStatusCode.NoData;
			}
			if (((Int32)ConvertLegacyCode(plcErrorCode, socketError)) == 0 && ((Byte)returnValue.Value) != 0)
			{
				return (PlcStatusCode)returnValue.Value;
			}
			return ConvertLegacyCode(plcErrorCode, socketError);
		}
		/// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnChanged(EventArgs e)
		{
			// Invokes whatever delegate _changed holds at the moment it is read, so handlers added
			// or removed concurrently take effect only on the next raise.
			_changed?.Invoke(this, e);
		}
		private void SetPending()
		{
			// Each GetEffective call returns pending values once _hasPending is set, so repeated
			// calls keep edits already made in the batch.
			_pendingCode = GetEffectiveCode();
			_pendingSocketCode = GetEffectiveSocketCode();
			_pendingType = GetEffectiveType();
			_pendingInnerException = GetEffectiveInnerException();
		}
		private void OnUpdate()
		{
			// Every committed change funnels through here: drop the cached exception, stamp the
			// local time, then notify subscribers.
			_exception = null;
			_timeStamp = DateTime.Now;
			OnChanged(EventArgs.Empty);
		}
	}
}
