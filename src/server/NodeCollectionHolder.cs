using Sinumerik.Advanced;
using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Class <see cref="NodeCollectionHolder"></see>
/// </summary>
internal sealed class NodeCollectionHolder
{
	#region Private Fields

	private readonly NckDeviceConnection connection;
	private readonly IEnumerable<NckDataNode> nodes;
	private readonly IEnumerable<NckType> types;
	private readonly IEnumerable<INckValue> values;

	#endregion

	#region Public Constructors

	public NodeCollectionHolder(NckDeviceConnection connection)
	{
		ArgumentGuard.NotNull(connection, StringTable.GetString(-305632593), false);

		this.connection = connection;
		this.nodes = Array.Empty<NckDataNode>();
		this.types = Array.Empty<NckType>();
		this.values = Array.Empty<INckValue>();
	}

	public NodeCollectionHolder(NckDeviceConnection connection, IEnumerable<NckDataNode> nodes): this(connection)
	{
		ArgumentGuard.NotNull(nodes, StringTable.GetString(-305632863), false);

		this.nodes = nodes;
	}

	public NodeCollectionHolder(NckDeviceConnection connection, params NckDataNode[] nodes): this(connection, (IEnumerable<NckDataNode>)nodes)
	{
	}

	public NodeCollectionHolder(NckDeviceConnection connection, IEnumerable<NckType> types): this(connection)
	{
		ArgumentGuard.NotNull(types, StringTable.GetString(-305632338), false);

		this.types = types;
	}

	public NodeCollectionHolder(NckDeviceConnection connection, params NckType[] types): this(connection, (IEnumerable<NckType>)types)
	{
	}

	public NodeCollectionHolder(NckDeviceConnection connection, IEnumerable<INckValue> values): this(connection)
	{
		ArgumentGuard.NotNull(values, StringTable.GetString(-305631856), false);

		this.values = values;
	}

	public NodeCollectionHolder(NckDeviceConnection connection, params INckValue[] values): this(connection, (IEnumerable<INckValue>)values)
	{
	}

	#endregion

	#region Public Methods

	public NckDeviceConnection GetConnection()
	{
		return this.connection;
	}

	public IEnumerable<NckDataNode> GetNodes()
	{
		return this.nodes;
	}

	public IEnumerable<NckType> GetTypes()
	{
		return this.types;
	}

	public IEnumerable<INckValue> GetValues()
	{
		return this.values;
	}

	public IEnumerable<ISupportInitialize> GetInitializables()
	{
		var connection = this.GetConnection();

		yield return connection.Status;

		var nodes = this.GetNodes();

		if (nodes != null)
		{
			foreach (var node in nodes)
			{
				foreach (var descendant in node.Descendants())
				{
					yield return descendant.Status;
					yield return connection.GetStatus(descendant.Type);
				}
			}

			foreach (var node in nodes)
			{
				yield return node;
			}
		}

		var types = this.GetTypes();

		if (types != null)
		{
			foreach (var type in types)
			{
				yield return connection.GetStatus(type);
			}
		}

		var values = this.GetValues();

		if (values != null)
		{
			foreach (var value in values)
			{
				yield return value.Status;
				yield return connection.GetStatus(value.Type);
			}

			foreach (var value in values)
			{
				yield return value;
			}
		}
	}

	#endregion
}
