/*
 * Groups a client's PLC and NCK child subscriptions under one publishing interval and drives them
 * through apply, refresh, unsubscribe and dispose. Public operations first check the disposed,
 * invalidated and unsubscribed flags, then call a virtual Core method that walks both child lists,
 * PLC children before NCK children. One lock object guards the lists. Refresh, unsubscribe and
 * dispose copy the lists to arrays under the lock and call the children outside it, while apply,
 * reinstate, activate and invalidate call the children while holding it. Invalidate makes the
 * group unusable until Reinstate re-creates the children and clears both the invalidated and
 * unsubscribed flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using Simatic.Advanced;

namespace Sinumerik.Advanced {
	/// <summary>
	/// 西门子 SINUMERIK NCU PLC 变量订阅基类
	/// </summary>
	public abstract class NcuSubscription : IDisposable {
		/// <summary>
		/// Set by Dispose(bool) and checked by DenyIfIsDisposed at the start of ApplyChanges,
		/// Refresh and Unsubscribe.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _disposed;
		/// <summary>
		/// Set by Invalidate and cleared by Reinstate; while it is set, ApplyChanges and Refresh
		/// throw and IsCreated reports false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _invalidated;
		/// <summary>
		/// Set after the first Unsubscribe runs UnsubscribeCore, so later calls skip it; only
		/// Reinstate clears it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _unsubscribed;
		/// <summary>
		/// Stays 0 until ApplyChangesCore records the clamped PublishingInterval.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _currentPublishingInterval;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly NcuSubscriptionMode _mode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly SinumerikClient _owner;
		/// <summary>
		/// The requested interval; children receive it only when ApplyChanges runs, so assigning
		/// this property alone changes nothing on them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _publishingInterval;

		private protected NcuSubscription(
			SinumerikClient client,
			NcuSubscriptionMode mode
			)
		{
			// Rejects a null client before any field is set.
			Guard.NotNull(client, StringTable.GetString(-305631987), false);
			_owner = client;
			_mode = mode;
			// Default requested interval is 1000, which ApplyChanges later pushes to each child.
			PublishingInterval = 1000;
			_plcSubscriptions = new List<PlcSubscription>();
			_ncSubscriptions = new List<NckSubscription>();
			_syncRoot = new object();
			NckTrace.VerboseCall<NcuSubscription>(mode);
		}

		#region Properties

		/// <summary>
		/// 实际发布时间
		/// </summary>
		public int CurrentPublishingInterval {
			get {
				return _currentPublishingInterval;
			}
		}

		void SetCurrentPublishingInterval(int value) {
			_currentPublishingInterval = value;
		}

		/// <summary>
		/// 订阅模式
		/// </summary>
		public NcuSubscriptionMode Mode {
			get {
				return _mode;
			}
		}

		/// <summary>
		/// 订阅所有者
		/// </summary>
		public SinumerikClient Owner {
			get {
				return _owner;
			}
		}

		/// <summary>
		/// 要求发布时间
		/// </summary>
		public int PublishingInterval {
			get {
				return _publishingInterval;
			}
			set {
				_publishingInterval = value;
			}
		}

		#endregion

		/// <summary>
		/// Both getters return read-only wrappers over the live lists, so callers see later changes
		/// made by ReplaceSubscriptions or Dispose; the wrappers do not take SyncRoot.
		/// </summary>
		internal IEnumerable<PlcSubscription> GetPlcSubscriptions() {
			return _plcSubscriptions.AsReadOnly();
		}

		internal IEnumerable<NckSubscription> GetNckSubscriptions() {
			return _ncSubscriptions.AsReadOnly();
		}

		/// <summary>
		/// True unless Invalidate has run without a later Reinstate.
		/// </summary>
		protected bool IsCreated {
			get {
				return !_invalidated;
			}
		}

		protected object SyncRoot {
			get {
				return _syncRoot;
			}
		}

		/// <summary>
		/// 应用操作
		/// </summary>
		public void ApplyChanges() {
			// The order of the checks decides which exception a caller sees: disposed first, then
			// invalidated, then unsubscribed.
			DenyIfIsDisposed();
			DenyIfIsInvalidated();
			DenyIfIsUnsubscribed();
			PlcTrace.WriteVerboseMessage<NcuSubscription>(StringTable.GetString(-305635944), Array.Empty<object>());
			ApplyChangesCore();
		}

		protected virtual void ApplyChangesCore() {
			// Negative requests are clamped, so PublishingInterval = -5 sets
			// CurrentPublishingInterval and every child interval to 0; other values pass through
			// unchanged.
			int publishingInterval = PublishingInterval;
			if (publishingInterval < 0) {
				publishingInterval = 0;
			}
			SetCurrentPublishingInterval(publishingInterval);
			// The lock is held across each child's ApplyChanges, so ReplaceSubscriptions and the
			// snapshot steps wait until all children are updated; an exception from one child
			// stops the loop and leaves later children on their old interval.
			lock (SyncRoot) {
				foreach (var subscription in _plcSubscriptions) {
					subscription.PublishingInterval = publishingInterval;
					subscription.ApplyChanges(); //应用操作
				}
				foreach (var subscription in _ncSubscriptions) {
					subscription.PublishingInterval = publishingInterval;
					subscription.ApplyChanges();
				}
			}
		}

		/// <summary>
		/// Object dispose.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Check [this] as disposed.
		/// </summary>
		protected void DenyIfIsDisposed() {
			if (_disposed) {
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		/// <summary>
		/// Check if [this] is in invalidated state.
		/// </summary>
		protected void DenyIfIsInvalidated() {
			if (_invalidated) {
				throw new InvalidOperationException(StringTable.GetString(-305635891));
			}
		}

		/// <summary>
		/// Check if [this] is in unsubscribed state.
		/// </summary>
		protected void DenyIfIsUnsubscribed() {
			if (_unsubscribed) {
				throw new InvalidOperationException(StringTable.GetString(-305636863));
			}
		}

		protected virtual void Dispose(bool disposing) {
			// Cleanup runs only once, because a second Dispose(true) skips it. Unsubscribe is
			// called before _disposed is assigned, so its disposed check passes.
			if (disposing && !_disposed) {
				// unsubscribe subscriptions in the group
				Unsubscribe();
				PlcSubscription[] plcSubscriptions = null;
				NckSubscription[] ncSubscriptions = null;
				// Children are copied under the lock and disposed outside it, so no child's
				// Dispose runs while SyncRoot is held.
				lock (SyncRoot) {
					plcSubscriptions = _plcSubscriptions.ToArray();
					ncSubscriptions = _ncSubscriptions.ToArray();
				}
				// dispose the subscriptions
				foreach (var subscription in plcSubscriptions) {
					subscription.Dispose();
				}
				foreach (var subscription in ncSubscriptions) {
					subscription.Dispose();
				}
				lock (SyncRoot) {
					_plcSubscriptions.Clear();
					_ncSubscriptions.Clear();
				}
			}
			// Marks the object disposed even when disposing is false; in that case no child is
			// unsubscribed or disposed.
			_disposed = true;
		}

		/// <summary>
		/// 刷新变量值
		/// </summary>
		public void Refresh() {
			DenyIfIsDisposed();
			DenyIfIsInvalidated();
			DenyIfIsUnsubscribed();
			PlcTrace.WriteVerboseMessage<NcuSubscription>(StringTable.GetString(-305635859), Array.Empty<object>());
			// Any exception escaping RefreshCore is discarded, so Refresh returns normally once
			// the guards pass.
			try {
				RefreshCore();
			} catch {
			}
		}

		protected virtual void RefreshCore() {
			PlcSubscription[] plcsubscriptions = null;
			NckSubscription[] ncsubscriptions = null;
			lock (SyncRoot) {
				plcsubscriptions = _plcSubscriptions.ToArray();
				ncsubscriptions = _ncSubscriptions.ToArray();
			}
			foreach (var subscription in plcsubscriptions) {
				// A failing child is logged as a warning and the loop moves on, so one child's
				// failure does not stop the others from refreshing.
				try {
					subscription.Refresh();
				} catch (Exception ex) {
					NckTrace.Warning(StringTable.GetString(-305559067));
					NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
				}
			}
			foreach (var subscription in ncsubscriptions) {
				try {
					subscription.Refresh();
				} catch (Exception ex) {
					NckTrace.Warning(StringTable.GetString(-305559085));
					NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
				}
			}
		}

		/// <summary>
		/// 取消订阅操作
		/// </summary>
		public void Unsubscribe() {
			DenyIfIsDisposed();
			PlcTrace.WriteVerboseMessage<NcuSubscription>(StringTable.GetString(-305635841), Array.Empty<object>());
			// Only the first call unsubscribes the children, and a repeat call changes nothing.
			// Unlike ApplyChanges, this method makes no invalidated check.
			if (_unsubscribed == false) {
				UnsubscribeCore();
				// Set after UnsubscribeCore returns even if some children failed, because
				// UnsubscribeCore logs and swallows their exceptions.
				_unsubscribed = true;
			} else {
				if (_invalidated) {
					_unsubscribed = true;
				}
			}
		}

		protected virtual void UnsubscribeCore() {
			PlcSubscription[] plcsubscriptions = null;
			NckSubscription[] ncsubscriptions = null;
			lock (SyncRoot) {
				plcsubscriptions = _plcSubscriptions.ToArray();
				ncsubscriptions = _ncSubscriptions.ToArray();
			}
			foreach (var subscription in plcsubscriptions) {
				try {
					subscription.Unsubscribe();
				} catch (Exception ex) {
					NckTrace.Warning(StringTable.GetString(-305559067));
					NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
				}
			}
			foreach (var subscription in ncsubscriptions) {
				try {
					subscription.Unsubscribe();
				} catch (Exception ex) {
					NckTrace.Warning(StringTable.GetString(-305559085));
					NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
				}
			}
		}

		/// <summary>
		/// Swaps both child sets under the lock; the old children are neither unsubscribed nor
		/// disposed here.
		/// </summary>
		internal virtual void ReplaceSubscriptions(IEnumerable<PlcSubscription> plcSubscriptions, IEnumerable<NckSubscription> ncSubscriptions) {
			lock (SyncRoot) {
				_plcSubscriptions.Clear();
				_plcSubscriptions.AddRange(plcSubscriptions);
				_ncSubscriptions.Clear();
				_ncSubscriptions.AddRange(ncSubscriptions);
			}
		}

		/// <summary>
		/// Runs synchronously and returns a completed ValueTask. The flags are cleared only after
		/// every child's EnsureCreated returns, so a throwing child leaves both flags as they were.
		/// </summary>
		internal ValueTask Reinstate() {
			lock (SyncRoot) {
				foreach (var subscription in _plcSubscriptions) {
					subscription.EnsureCreated();
				}
				foreach (var subscription in _ncSubscriptions) {
					subscription.EnsureCreated();
				}
			}
			_invalidated = false;
			_unsubscribed = false;
			return default;
		}

		/// <summary>
		/// Unlike Reinstate, NCK children are created with ExecuteCreate rather than EnsureCreated,
		/// and no state flag changes.
		/// </summary>
		internal virtual void ActivateChildren() {
			lock (SyncRoot) {
				foreach (var subscription in _plcSubscriptions) {
					subscription.EnsureCreated();
				}
				foreach (var subscription in _ncSubscriptions) {
					subscription.ExecuteCreate();
				}
			}
		}

		/// <summary>
		/// Children are cleared first and the flag is set afterwards; from then on ApplyChanges and
		/// Refresh throw until Reinstate runs.
		/// </summary>
		internal void Invalidate() {
			lock (SyncRoot) {
				foreach (var subscription in _plcSubscriptions) {
					subscription.ClearSubscription();
				}
				foreach (var subscription in _ncSubscriptions) {
					subscription.Invalidate();
				}
			}
			_invalidated = true;
		}

		/// <summary>
		/// Guarded by _syncRoot together with _ncSubscriptions.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<PlcSubscription> _plcSubscriptions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<NckSubscription> _ncSubscriptions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly object _syncRoot;
	}
}
