/*
 * Holds the local and remote TSAP bytes of a device endpoint and exposes them both as raw arrays
 * and as strings converted through the shared TsapEncoding. Subclasses define the address family
 * and signal configuration changes through RaiseChanged, while other code in the assembly
 * subscribes through the internal add and remove methods.
 */
namespace Sinumerik.Advanced;

using System;
using System.Net.Sockets;
using System.Text;

public abstract class NckDeviceEndpoint
{
    /// <summary>
    /// Resolved once, when the type is initialized; both string TSAP properties convert through it.
    /// </summary>
    public static readonly Encoding TsapEncoding = EncodingResolver.ForName(StringTable.GetString(-305633451));
    private byte[] localTsap;
    private byte[] remoteTsap;

    private event EventHandler Changed;

    public abstract AddressFamily AddressFamily { get; }

    /// <summary>
    /// The setter stores the given array itself, without copying it and without raising Changed, so
    /// a caller that later edits that array changes this endpoint.
    /// </summary>
    public byte[] LocalTsap
    {
        get
        {
            return localTsap;
        }
        set
        {
            localTsap = value;
        }
    }

    public string LocalTsapValue
    {
        get
        {
            byte[] localTsap = LocalTsap;
            if (LocalTsap == null)
            {
                return null;
            }

            return TsapEncoding.GetString(localTsap);
        }
        set
        {
            if (value == null)
            {
                LocalTsap = null;
            }
            else
            {
                // A null string clears the bytes; any other string is encoded into a new array.
                LocalTsap = TsapEncoding.GetBytes(value);
            }
        }
    }

    public byte[] RemoteTsap
    {
        get
        {
            return remoteTsap;
        }
        set
        {
            remoteTsap = value;
        }
    }

    public string RemoteTsapValue
    {
        get
        {
            byte[] remoteTsap = RemoteTsap;
            if (remoteTsap == null)
            {
                return null;
            }

            return TsapEncoding.GetString(remoteTsap);
        }
        set
        {
            if (value == null)
            {
                RemoteTsap = null;
            }
            else
            {
                RemoteTsap = TsapEncoding.GetBytes(value);
            }
        }
    }

    /// <summary>
    /// Changed is private, so these internal methods are the only way to subscribe from outside the
    /// class.
    /// </summary>
    internal void AddChangedHandler(EventHandler handler)
    {
        Changed += handler;
    }

    internal void RemoveChangedHandler(EventHandler handler)
    {
        Changed -= handler;
    }

    protected void OnChanged(EventArgs e)
    {
        Changed?.Invoke(this, e);
    }

    protected void RaiseChanged()
    {
        OnChanged(EventArgs.Empty);
    }
}
