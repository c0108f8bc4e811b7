using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Simatic.Advanced;

internal sealed class PlcConnectionLock : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlcSessionState m_batchState;

	public PlcConnectionLock(PlcDeviceConnection connection)
		: this(new PlcSessionState(connection))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, IEnumerable<PlcDataNode> nodes)
		: this(new PlcSessionState(connection, nodes))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, params PlcDataNode[] nodes)
		: this(new PlcSessionState(connection, nodes))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, IEnumerable<PlcType> types)
		: this(new PlcSessionState(connection, types))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, params PlcType[] types)
		: this(new PlcSessionState(connection, types))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, IEnumerable<IPlcValue> values)
		: this(new PlcSessionState(connection, values))
	{
	}

	public PlcConnectionLock(PlcDeviceConnection connection, params IPlcValue[] values)
		: this(new PlcSessionState(connection, values))
	{
	}

	private PlcConnectionLock(PlcSessionState batchState)
	{
		ArgumentGuard.NotNull(batchState, StringTable.GetString(-305634438), false);
		m_batchState = batchState;
		Monitor.Enter(m_batchState.GetConnection().GetSyncRoot());
		try
		{
			BeginBatch();
		}
		catch
		{
			Monitor.Exit(m_batchState.GetConnection().GetSyncRoot());
			m_batchState = null;
			throw;
		}
	}

	~PlcConnectionLock()
	{
		ReleaseResources(false);
	}

	public void Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	protected void ReleaseResources(bool disposing)
	{
		if (disposing && m_batchState != null)
		{
			try
			{
				EndBatch();
			}
			finally
			{
				Monitor.Exit(m_batchState.GetConnection().GetSyncRoot());
				IPlcValue[] array = m_batchState.GetValues().ToArray();
				m_batchState = null;
				PlcValueReleaser.Release(array);
			}
		}
	}

	private void BeginBatch()
	{
		IEnumerable<ISupportInitialize> enumerable = m_batchState.GetInitializables();
		foreach (ISupportInitialize item in enumerable)
		{
			item.BeginInit();
		}
	}

	private void EndBatch()
	{
		IEnumerable<ISupportInitialize> enumerable = m_batchState.GetInitializables();
		foreach (ISupportInitialize item in enumerable)
		{
			item.EndInit();
		}
		IEnumerable<PlcDataNode> enumerable2 = m_batchState.GetNodes();
		foreach (PlcDataNode item2 in enumerable2)
		{
			IEnumerable<PlcDataNode> enumerable3 = item2.Descendants();
			foreach (PlcDataNode item3 in enumerable3)
			{
				PlcNotifications.EvaluateStatusCore(item3);
			}
		}
		PlcDeviceConnection plcDeviceConnection = m_batchState.GetConnection();
		IEnumerable<PlcType> enumerable4 = m_batchState.GetTypes();
		foreach (PlcType item4 in enumerable4)
		{
			PlcNotifications.EvaluateStatusCore(plcDeviceConnection.GetStatus(item4));
		}
		IEnumerable<IPlcValue> enumerable5 = m_batchState.GetValues();
		foreach (IPlcValue item5 in enumerable5)
		{
			PlcNotifications.EvaluateStatusCore(item5);
		}
		PlcNotifications.EvaluateStatusCore(plcDeviceConnection);
	}
}
