namespace Simatic.Advanced
{
	using System;
	using System.Threading.Tasks;
	/// <summary>
	/// Provides an abstract base class for a subscription.
	/// </summary>
	public abstract class PlcSubscription : IDisposable, IPlcStatusProvider
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly Object _syncRoot;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PacketClient _connection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Object _jobSyncRoot;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private volatile Int32 _jobId;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean _isDisposed;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean _isInvalidated;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean _isUnsubscribed;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _publishingIntervalCurrent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _publishingInterval;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly PlcStatus _status;

		/// <summary>
		/// Gets the operation mode of the subscription.
		/// </summary>
		public abstract PlcSubscriptionMode Mode { get; }

		internal abstract void ReleaseResources();

		/// <summary>
		/// Creates a new instance of the PlcSubscription class.
		/// </summary>
		/// <param name="connection">The parent connection.</param>
		private protected PlcSubscription(PacketClient connection)
		{
			ArgumentGuard.ArgumentNotNull(connection, StringTable.GetString(-305632670), false);
			_connection = connection;
			_jobSyncRoot = new Object();
			// Used until PublishingInterval is set. It takes effect through ApplyChangesCore.
			_publishingInterval = 1000;
			_status = new PlcStatus();
			// A job id of -1 means no job exists; IsCreated and EnsureCreated both test for it.
			_jobId = -1;
			_syncRoot = new Object();
			PlcTrace.WriteParams<PlcSubscription>();
		}
		/// <summary>
		/// Gets the timespan between each request.
		/// </summary>
		public Int32 CurrentPublishingInterval
		{
			get
			{
				return _publishingIntervalCurrent;
			}
		}
		private void CurrentPublishingIntervalCore(Int32 value)
		{
			_publishingIntervalCurrent = value;
		}
		/// <summary>
		/// Gets the sampling interval for the reading.
		/// </summary>
		public Int32 PublishingInterval
		{
			get
			{
				return _publishingInterval;
			}
			set
			{
				_publishingInterval = value;
			}
		}
		/// <summary>
		/// Gets the current status.
		/// </summary>
		public PlcStatus Status
		{
			get
			{
				return _status;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the object has been created.
		/// </summary>
		protected Boolean IsCreated
		{
			get
			{
				// A subscription counts as created when it has a job id and has not been cleared
				// since that id was assigned.
				return (_isInvalidated == false && _jobId != -1);
			}
		}
		/// <summary>
		/// Gets the object used to synchronize access to the subscription.
		/// </summary>
		protected Object SyncRoot
		{
			get
			{
				return _syncRoot;
			}
		}
		internal PacketClient GetContext()
		{
			return _connection;
		}
		internal Object GetRegistrationToken()
		{
			return _jobSyncRoot;
		}
		internal Int32 GetSubscriptionId()
		{
			return _jobId;
		}
		internal Boolean IsCyclic()
		{
			var mode = Mode;
			// A mode of zero counts as both cyclic and polling.
			return (Int32)mode == 0 || (mode & PlcSubscriptionMode.Cyclic) == PlcSubscriptionMode.Cyclic;
		}
		internal Boolean IsPolling()
		{
			var mode = Mode;
			return (Int32)mode == 0 || (mode & PlcSubscriptionMode.Polling) == PlcSubscriptionMode.Polling;
		}
		/// <summary>
		/// Applies the changes to the PLC.
		/// </summary>
		public void ApplyChanges()
		{
			DenyIfIsDisposed();
			DenyIfIsInvalidated();
			DenyIfIsUnsubscribed();
			PlcTrace.WriteVerboseMessage<PlcSubscription>(StringTable.GetString(-305635944));
			ApplyChangesCore();
		}
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Initiates a new read process to refresh the damaged subscription.
		/// </summary>
		public void Refresh()
		{
			DenyIfIsDisposed();
			DenyIfIsInvalidated();
			DenyIfIsUnsubscribed();

			PlcTrace.WriteVerboseMessage<PlcSubscription>(StringTable.GetString(-305635859));
			try
			{
				// Any exception from RefreshCore is caught and discarded, so Refresh throws only
				// from the checks above.
				RefreshCore();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Cancels the subscription.
		/// </summary>
		public void Unsubscribe()
		{
			DenyIfIsDisposed();
			PlcTrace.WriteVerboseMessage<PlcSubscription>(StringTable.GetString(-305635841));
			// The first call runs UnsubscribeCore, and later calls do not run it again.
			if (_isUnsubscribed == false)
			{
				UnsubscribeCore();
				_isUnsubscribed = true;
				return;
			}
			if (_isInvalidated)
			{
				_isUnsubscribed = true;
			}
		}
		internal void ClearSubscription()
		{
			// The id and token are cleared under the lock that EnsureCreated reads them under. The
			// subscription then counts as invalidated until EnsureCreated assigns a new id.
			lock (_syncRoot)
			{
#pragma warning disable 0420
				_jobSyncRoot = null;
				_jobId = -1;
#pragma warning restore 0420
			}
			_isInvalidated = true;
		}
		/// <summary>
		/// Without a job id, this creates a fresh registration token, blocks until CreateCoreAsync
		/// yields an id, and resets the invalidated and unsubscribed flags. With an id, it only
		/// republishes. The returned ValueTask is always already completed.
		/// </summary>
		internal ValueTask EnsureCreated()
		{
			Int32 jobId;
			lock (_syncRoot)
			{
				jobId = _jobId;
			}
			if (jobId == -1)
			{
				Task<Int32> task;
				lock (_syncRoot)
				{
					_jobSyncRoot = new Object();
					// The creation task is started under the lock but waited on outside it, so the
					// lock is not held while creation blocks.
					task = CreateCoreAsync();
				}
				jobId = task.GetAwaiter().GetResult();
				lock (_syncRoot)
				{
					_jobId = jobId;
				}
				_isInvalidated = false;
				_isUnsubscribed = false;
			}
			else
			{
				RepublishCore();
			}
			return default(ValueTask);
		}
		/// <summary>
		/// When overridden in a derived class, refreshes the subscription.
		/// </summary>
		protected virtual void ApplyChangesCore()
		{
			var interval = PublishingInterval;
			// A negative interval is clamped to 0.
			if (interval < 0)
			{
				interval = 0;
			}
			CurrentPublishingIntervalCore(interval);
		}
		/// <summary>
		/// Verifies that the subscription has not been disposed.
		/// </summary>
		protected void DenyIfIsDisposed()
		{
			if (_isDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}
		/// <summary>
		/// Verifies that the subscription is not damaged.
		/// </summary>
		protected void DenyIfIsInvalidated()
		{
			if (_isInvalidated)
			{
				throw new InvalidOperationException(StringTable.GetString(-305635891));
			}
		}
		/// <summary>
		/// Verifies that the subscription has not been cancelled.
		/// </summary>
		protected void DenyIfIsUnsubscribed()
		{
			if (_isUnsubscribed)
			{
				throw new InvalidOperationException(StringTable.GetString(-305636863));
			}
		}
		/// <summary>
		/// Releases unmanaged and optionally other managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged objects; <c>false</c> to release only unmanaged objects.</param>
		protected virtual void Dispose(Boolean disposing)
		{
			// Unsubscribe runs only on the first disposing call. The disposed flag is set
			// afterwards so that Unsubscribe's own disposed check still passes.
			if (disposing && _isDisposed == false)
			{
				Unsubscribe();
			}
			_isDisposed = true;
		}
		/// <summary>
		/// When overridden in a derived class, refreshes the current value.
		/// </summary>
		protected virtual void RefreshCore()
		{
		}
		/// <summary>
		/// When overridden in a derived class, processes the republish callback.
		/// </summary>
		protected virtual void RepublishCore()
		{
		}
		/// <summary>
		/// When overridden in a derived class, cancels the subscription.
		/// </summary>
		protected virtual void UnsubscribeCore()
		{
		}
		private protected virtual Task<Int32> CreateCoreAsync()
		{
			// The default creation yields job id 0, which is not -1 and so counts as created.
			return Task.FromResult<int>(0);
		}
	}
}
