using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Sinumerik.Advanced;

/// <summary>
/// Provide a base class for monitoring events of changes in SINUMERIK systems.
/// </summary>
public abstract class NckSubscription : IDisposable, INckStatusProvider
{
    /// <summary>
    /// Sync root of synchronized operations.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object syncRoot;

    /// <summary>
    /// Connection passed to the constructor and returned by GetConnection. It is never reassigned
    /// here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NckDeviceConnection device;

    /// <summary>
    /// A fresh object is set on construction and before each CreateCore. Invalidate sets it to
    /// null, so GetHandle can return null between Invalidate and the next EnsureCreated.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object? handle;

    /// <summary>
    /// -1 means no server-side subscription exists. IsCreated and EnsureCreated both test for it.
    /// It is volatile so that reads outside syncRoot see the latest write.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile int id;

    /// <summary>
    /// <c>true</c> if this object has been disposed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isDisposed;

    /// <summary>
    /// <c>true</c> if the subscription has been invalidated.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isInvalid;

    /// <summary>
    /// <c>true</c> if current instance is unsubscribed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isUnsubscribed;

    /// <summary>
    /// The publishing interval which SINUMERIK current system revised.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int currentPublishingInterval;

    /// <summary>
    /// The publishing interval configured by client.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int publishingInterval;

    /// <summary>
    /// The status of subscription of this instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NckStatus status;

    /// <summary>
    /// Initialize a <see cref="NckSubscription" /> instance.
    /// </summary>
    /// <param name="device">
    /// An <see cref="NckDeviceConnection" /> instance.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="device" /> is <c>null</c>.
    /// </exception>
    private protected NckSubscription(NckDeviceConnection device)
    {
        // Checked before any field is assigned, so a null device throws before anything else
        // happens.
        Guard.NotNull(device, StringTable.GetString(-305632593), false);
        this.device = device;
        this.syncRoot = new();
        // Default interval until the caller changes it. It only reaches CurrentPublishingInterval
        // when ApplyChangesCore runs.
        this.PublishingInterval = 1000; // 设置后台线程极限周期时间
        this.status = new();
        // Starts as not created, so the first EnsureCreated calls CreateCore rather than
        // RepublishCore.
        this.id = -1;
        this.handle = new();
        NckTrace.VerboseCall<NckSubscription>(Array.Empty<object>());
    }

    /// <summary>
    /// The publishing interval revised by SINUMERIK system. The returned value
    /// if zero when there are too many subscriptions for subscribing or
    /// polling mode (<see cref="NckSubscriptionMode.Polling" />) is used.
    /// </summary> 
    public int CurrentPublishingInterval => currentPublishingInterval;

    /// <summary>
    /// Set <see cref="CurrentPublishingInterval" /> to <paramref name="value" />.
    /// </summary>
    private void SetCurrentPublishingInterval(int value) => currentPublishingInterval = value;

    /// <summary>
    /// Get or set the publishing interval for this subscription.
    /// </summary>
    public int PublishingInterval
    {
        get => publishingInterval;
        // Any value is accepted here. Negative values are only clamped to 0 later, in
        // ApplyChangesCore.
        set => publishingInterval = value;
    }

    /// <summary>
    /// Get the feedback status from SINUMERIK controller.
    /// </summary>
    public NckStatus Status => status;

    /// <summary>
    /// Get a flag indicating whether this instance has been subscribed.
    /// </summary>
    protected bool IsCreated => !isInvalid && !(id == -1);

    /// <summary>
    /// Get the object used to synchronize access to this subscription.
    /// </summary>
    protected object SyncRoot => syncRoot;

    /// <summary>
    /// Get the device connection for the current subscription.
    /// </summary> 
    internal NckDeviceConnection GetConnection() => device;

    /// <summary>
    /// Get a synchronizing object which can be used to synchronize access to the service.
    /// </summary>
    internal object GetHandle() => handle!;

    /// <summary>
    /// Gets the identifier for current subscription.
    /// </summary> 
    internal int GetServerId() => id;

    /// <summary>
    /// Gets a value indicating whether the subscription uses cyclic mode.
    /// </summary>
    internal bool IsCyclic()
    {
        // A Mode with no flags set counts as both cyclic and polling, so IsCyclic and IsPolling
        // both return true for it.
        var mode = this.Mode;
        return mode == default || (mode & NckSubscriptionMode.Cyclic) == NckSubscriptionMode.Cyclic;
    }

    /// <summary>
    /// Gets a value indicating whether the subscription uses polling mode.
    /// </summary>
    internal bool IsPolling()
    {
        var mode = this.Mode;
        return mode == default || (mode & NckSubscriptionMode.Polling) == NckSubscriptionMode.Polling;
    }
    /// <summary>
    /// Get the type of subscription uses current instance.
    /// </summary>
    public abstract NckSubscriptionMode Mode { get; }

    /// <summary>
    /// When overriden, performs the creation of the subscription.
    /// </summary>
    internal abstract void ExecuteCreate();

    /// <summary>
    /// Applys the changes made to monitored items.
    /// </summary>
    public void ApplyChanges()
    {
        // Disposal is checked first, so a disposed instance always reports ObjectDisposedException
        // even if it is also invalid or unsubscribed.
        DenyIfIsDisposed();
        DenyIfIsInvalidated();
        DenyIfIsUnsubscribed();

        NckTrace.VerboseCallWithMessage<NckSubscription>(StringTable.GetString(-305635944), Array.Empty<object>());
        ApplyChangesCore();
    }

    /// <summary>
    /// Dispose current instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // Keeps a derived finalizer from running Dispose(false) after an explicit Dispose.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Retrieve all monitored items immediately, and trigger data-change
    /// callbacks.
    /// </summary>
    public void Refresh()
    {
        DenyIfIsDisposed();
        DenyIfIsInvalidated();
        DenyIfIsUnsubscribed();

        NckTrace.VerboseCallWithMessage<NckSubscription>(StringTable.GetString(-305635859), Array.Empty<object>());
        // Every exception from RefreshCore is discarded, so callers cannot tell whether the
        // refresh completed.
        try
        {
            RefreshCore();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unsubscribe and stop PLC variable monitoring service from
    /// SINUMERIK controller.
    /// </summary>
    public void Unsubscribe()
    {
        // Only disposal is checked, so an invalidated subscription can still be unsubscribed.
        DenyIfIsDisposed();
        NckTrace.VerboseCallWithMessage<NckSubscription>(StringTable.GetString(-305635841), Array.Empty<object>());

        // UnsubscribeCore runs at most once per subscription. The flag is set after the call, so
        // if UnsubscribeCore throws, a later call tries again.
        if (!isUnsubscribed)
        {
            UnsubscribeCore();
            isUnsubscribed = true;
            return;
        }

        if (isInvalid)
        {
            this.isUnsubscribed = true;
        }
    }

    /// <summary>
    /// Mark the current subscription as needing republish.
    /// </summary>
    internal void Invalidate()
    {
        // Handle and id are cleared together under the lock, so EnsureCreated's locked read of id
        // sees -1 and recreates the subscription.
        lock (syncRoot)
        {
            handle = null;
            id = -1;
        }

        isInvalid = true;
    }

    /// <summary>
    /// Attempts to create the subscription and update 
    /// any monitored items.
    /// </summary> 
    internal ValueTask EnsureCreated()
    {
        // Takes one snapshot of id under the lock, so the create-or-republish decision is made on
        // a consistent value.
        var subId = 0;
        lock (syncRoot)
        {
            subId = id;
        }

        if (subId == -1)
        {
            var createAsync = Task.FromResult(0);
            lock (syncRoot)
            {
                // 确保有效资源
                handle = new();
                createAsync = this.CreateCore();
            }

            // Waits outside the lock, so other lock holders are not blocked while the server
            // responds. If CreateCore fails, the exception is rethrown here and id stays -1.
            subId = createAsync.GetAwaiter().GetResult();
            lock (syncRoot)
            {
                id = subId;
            }

            // The flags are cleared only after the new id is stored, which makes an invalidated or
            // unsubscribed instance usable again.
            isInvalid = false;
            isUnsubscribed = false;
        }
        else
        {
            // An id already exists, so the subscription is republished instead of recreated.
            RepublishCore();
        }

        // Always returns an already completed ValueTask, because all the work above runs
        // synchronously.
        return default;
    }

    /// <summary>
    /// Applys the changes made to monitored items.
    /// </summary>
    protected virtual void ApplyChangesCore()
    {
        var value = this.PublishingInterval;
        // Negative intervals are clamped. For example, -5 becomes 0, while 500 stays 500.
        if (value < 0)
        {
            value = 0;
        }

        SetCurrentPublishingInterval(value);
    }

    /// <summary>
    /// 检查当前对象是否被释放。
    /// </summary>
    protected void DenyIfIsDisposed()
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }
    }

    /// <summary>
    /// 检查当前订阅是否失效。
    /// </summary>
    protected void DenyIfIsInvalidated()
    {
        if (isInvalid)
        {
            throw new InvalidOperationException(StringTable.GetString(-305635891));
        }
    }

    /// <summary>
    /// 检查当前订阅是否已经退订。
    /// </summary>
    protected void DenyIfIsUnsubscribed()
    {
        if (isUnsubscribed)
        {
            throw new InvalidOperationException(StringTable.GetString(-305636863));
        }
    }

    /// <summary>
    /// Release resources.
    /// </summary>
    /// <param name="disposing">
    /// Indicates whether managed resources associated with current instance
    /// should be released.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
        // Unsubscribe must run before isDisposed is set, since it throws ObjectDisposedException
        // once that flag is true. A second Dispose skips it.
        if (disposing && !isDisposed)
        {
            Unsubscribe();
        }

        // Set even when disposing is false, so later public calls are refused either way.
        isDisposed = true;
    }

    /// <summary>
    /// 立刻读取当前订阅池中的所有变量。
    /// </summary>
    protected virtual void RefreshCore()
    {
    }

    /// <summary>
    /// 当订阅服务可能无效时，重新创建订阅服务。
    /// </summary>
    protected virtual void RepublishCore()
    {
    }

    /// <summary>
    /// When overriden, initialize subscription service.
    /// </summary>
    /// <returns>
    /// The identifier of the created subscription.
    /// </returns>
    private protected virtual Task<int> CreateCore()
        => Task.FromResult(0);

    /// <summary>
    /// 取消当前订阅服务。
    /// </summary>
    protected virtual void UnsubscribeCore()
    {
    }
}
