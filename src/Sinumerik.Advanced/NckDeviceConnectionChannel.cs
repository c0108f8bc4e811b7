/*
 * Provides the shared lifecycle for a channel to a device. Construction copies timeouts, watchdog
 * settings, endpoint address and TSAP bytes from a connection, and subclasses supply the transport
 * through CloseCore, ConnectCore and OpenCore. Open, Connect and Close each check disposal, trace,
 * and run their core step under the SyncRoot lock, so those steps are serialized against each
 * other. An optional watchdog starts after a successful Open, is stopped by Close and is disposed
 * by Dispose before the final Close. HasConfigurationOf lets callers decide whether this channel
 * matches another connection's settings.
 */
namespace Sinumerik.Advanced;

using System;
using System.Linq;
using System.Threading.Tasks;
using Lorvirix;

public abstract class NckDeviceConnectionChannel : IDisposable
{
    private string address;
    private Type connectionType;
    private int connectTimeout;
    private bool isDisposed;
    private byte[] localTsap;
    private int receiveTimeout;
    private byte[] remoteTsap;
    private object syncRoot;
    private int transmitTimeout;
    /// <summary>
    /// Null when the connection did not ask for a watchdog; UseWatchDog and every watchdog call
    /// here rely on that null check.
    /// </summary>
    private Lorvirix.WatchDog watchDog;
    private readonly NckDeviceEndpoint endPoint;

    public abstract bool IsConnected { get; }

    public event EventHandler Connected;

    public event EventHandler Disconnected;

    public string Address => address;

    public int ConnectTimeout => connectTimeout;

    public byte[] LocalTSAP => localTsap;

    public NckDeviceEndpoint EndPoint => endPoint;

    public int ReceiveTimeout => receiveTimeout;

    public byte[] RemoteTSAP => remoteTsap;

    public object SyncRoot => syncRoot;

    public int TransmitTimeout => transmitTimeout;

    public bool UseWatchDog => watchDog != null;

    /// <summary>
    /// Without a watchdog this reports the connection-wide default instead of a stored value.
    /// </summary>
    public int WatchDogInterval => watchDog?.Interval ?? NckDeviceConnection.DefaultInterval;

    protected abstract NckStatus CloseCore();

    protected abstract NckStatus ConnectCore();

    protected abstract NckStatus OpenCore();

    protected NckDeviceConnectionChannel(NckDeviceConnection connection)
    {
        // Every value below is read once here, so later changes to the connection's settings do
        // not reach this channel.
        Guard.NotNull(connection, StringTable.GetString(-305632593), false);
        connectionType = connection.GetType();
        connectTimeout = connection.ConnectTimeout;
        receiveTimeout = connection.ReceiveTimeout;
        transmitTimeout = connection.TransmitTimeout;
        if (connection.UseWatchDog)
        {
            // The watchdog callback is RunWatchDogAsync, which does nothing unless a subclass
            // overrides it.
            watchDog = new Lorvirix.WatchDog(RunWatchDogAsync);
            watchDog.Interval = connection.WatchDogInterval;
        }

        NckDeviceEndpoint endPoint = connection.Device.Endpoint;
        this.endPoint = endPoint;
        if (endPoint is IPDeviceEndpoint ipEndpoint)
        {
            // Address stays null for endpoints that are not IP endpoints; HasConfigurationOf
            // derives its comparison value the same way.
            address = ipEndpoint.AddressText();
        }

        if (endPoint != null)
        {
            byte[] localTsap = endPoint.LocalTsap;
            if (localTsap != null)
            {
                // The TSAP arrays are copied because the endpoint hands out its own arrays, so
                // later edits there cannot change this channel's configuration.
                this.localTsap = new byte[localTsap.Length];
                Array.Copy(localTsap, this.localTsap, this.localTsap.Length);
            }

            byte[] remoteTsap = endPoint.RemoteTsap;
            if (remoteTsap != null)
            {
                this.remoteTsap = new byte[remoteTsap.Length];
                Array.Copy(remoteTsap, this.remoteTsap, this.remoteTsap.Length);
            }
        }

        syncRoot = new object();
        NckTrace.VerboseCall<NckDeviceConnectionChannel>();
    }

    public NckStatus Close()
    {
        DenyIfIsDisposed();
        NckTrace.VerboseCallWithMessage<NckDeviceConnectionChannel>(StringTable.GetString(-305632626));
        // The watchdog is stopped outside the lock, before CloseCore runs; once Dispose has nulled
        // it, this call does nothing.
        watchDog?.Stop();
        lock (syncRoot)
        {
            return CloseCore();
        }
    }

    public NckStatus Connect()
    {
        DenyIfIsDisposed();
        NckTrace.VerboseCallWithMessage<NckDeviceConnectionChannel>(StringTable.GetString(-305632614));
        lock (syncRoot)
        {
            return ConnectCore();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The channel matches only if the connection type, the IP address text (or both null) and both
    /// TSAP byte sequences equal those captured at construction, and the subclass hook agrees. For
    /// example, equal addresses but remote TSAPs {1,2} and {1,3} return false without calling
    /// HasConfigurationOfCore.
    /// </summary>
    public bool HasConfigurationOf(NckDeviceConnection connection)
    {
        byte[] otherLocalTsap;
        byte[] otherRemoteTsap;
        NckDeviceEndpoint endPoint = connection.Device.Endpoint;
        string address = null;
        if (endPoint is IPDeviceEndpoint ipEndpoint)
        {
            address = ipEndpoint.AddressText();
        }

        otherLocalTsap = null;
        otherRemoteTsap = null;
        if (endPoint != null)
        {
            byte[] localTsap = endPoint.LocalTsap;
            if (localTsap != null)
            {
                otherLocalTsap = new byte[localTsap.Length];
                Array.Copy(localTsap, otherLocalTsap, otherLocalTsap.Length);
            }

            byte[] remoteTsap = endPoint.RemoteTsap;
            if (remoteTsap != null)
            {
                otherRemoteTsap = new byte[remoteTsap.Length];
                Array.Copy(remoteTsap, otherRemoteTsap, otherRemoteTsap.Length);
            }
        }

        // A null TSAP matches only another null TSAP; two non-null arrays match when SequenceEqual
        // finds the same bytes in the same order.
        bool localMatches = (this.localTsap == null && otherLocalTsap == null) || (this.localTsap != null && otherLocalTsap != null && this.localTsap.SequenceEqual(otherLocalTsap));
        bool remoteMatches = (this.remoteTsap == null && otherRemoteTsap == null) || (this.remoteTsap != null && otherRemoteTsap != null && this.remoteTsap.SequenceEqual(otherRemoteTsap));
        if (connectionType == connection.GetType() && this.address == address && localMatches && remoteMatches)
        {
            return HasConfigurationOfCore(connection);
        }

        return false;
    }

    public NckStatus Open()
    {
        DenyIfIsDisposed();
        NckTrace.VerboseCallWithMessage<NckDeviceConnectionChannel>(StringTable.GetString(-305632543));
        lock (syncRoot)
        {
            NckStatus nckStatus = OpenCore();
            // The watchdog starts only when opening reported NoError, so a failed Open leaves it
            // idle.
            if (nckStatus.Code == NckStatusCode.NoError)
            {
                watchDog?.Start();
            }

            return nckStatus;
        }
    }

    internal virtual Task RunWatchDogAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reset is forwarded only while the watchdog is started; before Open or after Close the call
    /// is ignored.
    /// </summary>
    internal void ResetWatchDog()
    {
        if (watchDog?.IsStarted ?? false)
        {
            watchDog?.Reset();
        }
    }

    protected void DenyIfIsDisposed()
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }
    }

    /// <summary>
    /// The watchdog is disposed and nulled before Close runs, so the Stop call inside Close does
    /// nothing. Close still passes its disposal check because isDisposed is set only afterwards,
    /// and the flag is set even when disposing is false.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing && !isDisposed)
        {
            watchDog?.Dispose();
            watchDog = null;
            Close();
        }

        isDisposed = true;
    }

    /// <summary>
    /// The base rule accepts every connection that passed the shared checks; subclasses can narrow
    /// it.
    /// </summary>
    protected virtual bool HasConfigurationOfCore(NckDeviceConnection connection)
    {
        return true;
    }

    /// <summary>
    /// Subclasses call this when their transport connects; handlers receive the channel as sender.
    /// </summary>
    protected virtual void OnConnected(EventArgs e)
    {
        Connected?.Invoke(this, e);
    }

    protected virtual void OnDisconnected(EventArgs e)
    {
        Disconnected?.Invoke(this, e);
    }
}
