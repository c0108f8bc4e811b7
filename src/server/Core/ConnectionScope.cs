using Sinumerik.Advanced;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

/// <summary>
/// Class <see cref="ConnectionScope"></see>
/// </summary>
internal sealed class ConnectionScope : IDisposable
{
	#region Private Fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NodeCollectionHolder holder;

	#endregion

	#region Public Constructors

	public ConnectionScope(NckDeviceConnection connection): this(new NodeCollectionHolder(connection))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, IEnumerable<NckDataNode> nodes): this(new NodeCollectionHolder(connection, nodes))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, params NckDataNode[] nodes): this(new NodeCollectionHolder(connection, nodes))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, IEnumerable<NckType> types): this(new NodeCollectionHolder(connection, types))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, params NckType[] types): this(new NodeCollectionHolder(connection, types))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, IEnumerable<INckValue> values): this(new NodeCollectionHolder(connection, values))
	{
	}

	public ConnectionScope(NckDeviceConnection connection, params INckValue[] values): this(new NodeCollectionHolder(connection, values))
	{
	}

	#endregion

	#region Private Constructors

	private ConnectionScope(NodeCollectionHolder aux)
	{
		ArgumentGuard.NotNull(aux, StringTable.GetString(-305634438), false);

		this.holder = aux;

		Monitor.Enter(this.holder.GetConnection().StateLock());

		try
		{
			this.BeginInit();
		}
		catch
		{
			Monitor.Exit(this.holder.GetConnection().StateLock());
			this.holder = null;

			throw;
		}
	}

	#endregion

	#region Destructors

	~ConnectionScope()
	{
		this.DisposeCore(false);
	}

	#endregion

	#region Public Methods

	public void Dispose()
	{
		this.DisposeCore(true);
		GC.SuppressFinalize(this);
	}

	#endregion

	#region Protected Methods

	protected void DisposeCore(bool disposing)
	{
		if (disposing && this.holder != null)
		{
			try
			{
				this.EndInit();
			}
			finally
			{
				Monitor.Exit(this.holder.GetConnection().StateLock());

				var values = this.holder.GetValues().ToArray();

				this.holder = null;

				NckValueRunner.InvokeAll(values);
			}
		}
	}

	#endregion

	#region Private Methods

	private void BeginInit()
	{
		foreach (var ison in this.holder.GetInitializables())
		{
			ison.BeginInit();
		}
	}
	private void EndInit()
	{
		foreach (var iso in this.holder.GetInitializables())
		{
			iso.EndInit();
		}

		foreach (var node in this.holder.GetNodes())
		{
			foreach (var descendant in node.Descendants())
			{
				NckNotifications.EvaluateStatusCore(descendant);
			}
		}

		foreach (var values in this.holder.GetValues())
		{
			NckNotifications.EvaluateStatusCore(values);
		}

		NckNotifications.EvaluateStatusCore(this.holder.GetConnection());
	}

	#endregion
}
