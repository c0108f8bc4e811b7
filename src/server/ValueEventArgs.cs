using System;
using System.Reflection;
using System.Diagnostics;

/// <summary>
/// Class <see cref="ValueEventArgs"></see>
/// </summary>
[Preserve]
internal sealed class ValueEventArgs: EventArgs
{
	#region Private Fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataItem value;

	#endregion

	#region Public Constructors

	public ValueEventArgs(DataItem value)
	{
		this.SetValue(value);
	}

	#endregion

	#region Public Methods

	public DataItem GetValue()
	{
		return this.value;
	}

	public void SetValue(DataItem value)
	{
		this.value = value;
	}

	#endregion
}
