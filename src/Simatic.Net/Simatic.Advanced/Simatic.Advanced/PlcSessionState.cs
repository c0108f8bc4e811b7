using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Simatic.Advanced;

/// <summary>
/// Holds the connection and the nodes, types or values that a <see cref="PlcConnectionLock"/> works on.
/// </summary>
internal sealed class PlcSessionState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PlcDeviceConnection connection;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEnumerable<PlcDataNode> nodes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEnumerable<PlcType> types;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEnumerable<IPlcValue> values;

    public PlcSessionState(PlcDeviceConnection connection)
    {
        ArgumentGuard.NotNull(connection, nameof(connection), false);

        this.connection = connection;
        this.nodes = Array.Empty<PlcDataNode>();
        this.types = Array.Empty<PlcType>();
        this.values = Array.Empty<IPlcValue>();
    }

    public PlcSessionState(PlcDeviceConnection connection, IEnumerable<PlcDataNode> nodes)
        : this(connection)
    {
        ArgumentGuard.NotNull(nodes, nameof(nodes), false);
        this.nodes = nodes;
    }

    public PlcSessionState(PlcDeviceConnection connection, params PlcDataNode[] nodes)
        : this(connection, (IEnumerable<PlcDataNode>)nodes)
    {
    }

    public PlcSessionState(PlcDeviceConnection connection, IEnumerable<PlcType> types)
        : this(connection)
    {
        ArgumentGuard.NotNull(types, nameof(types), false);
        this.types = types;
    }

    public PlcSessionState(PlcDeviceConnection connection, params PlcType[] types)
        : this(connection, (IEnumerable<PlcType>)types)
    {
    }

    public PlcSessionState(PlcDeviceConnection connection, IEnumerable<IPlcValue> values)
        : this(connection)
    {
        ArgumentGuard.NotNull(values, nameof(values), false);
        this.values = values;
    }

    public PlcSessionState(PlcDeviceConnection connection, params IPlcValue[] values)
        : this(connection, (IEnumerable<IPlcValue>)values)
    {
    }

    public PlcDeviceConnection GetConnection()
    {
        return this.connection;
    }

    public IEnumerable<PlcDataNode> GetNodes()
    {
        return this.nodes;
    }

    public IEnumerable<PlcType> GetTypes()
    {
        return this.types;
    }

    public IEnumerable<IPlcValue> GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Gets the statuses, nodes and values whose changes are held back until the lock ends.
    /// </summary>
    public IEnumerable<ISupportInitialize> GetInitializables()
    {
        PlcDeviceConnection connection = this.GetConnection();

        yield return connection.Status;

        foreach (PlcDataNode node in this.GetNodes())
        {
            foreach (PlcDataNode descendant in node.Descendants())
            {
                yield return descendant.Status;

                if (descendant.Type != null)
                {
                    yield return connection.GetStatus(descendant.Type);
                }
            }
        }

        foreach (PlcDataNode node in this.GetNodes())
        {
            yield return node;
        }

        foreach (PlcType type in this.GetTypes())
        {
            yield return connection.GetStatus(type);
        }

        foreach (IPlcValue value in this.GetValues())
        {
            yield return value.Status;
            yield return connection.GetStatus(value.Type);
        }

        foreach (IPlcValue value in this.GetValues())
        {
            if (value is ISupportInitialize initializable)
            {
                yield return initializable;
            }
        }
    }
}
