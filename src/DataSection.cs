using System.IO;

/// <summary>
/// The data part of an S7 telegram. The base part has no fields.
/// </summary>
internal class DataSection : IStreamSerializable
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DataSection" /> class.
	/// </summary>
	public DataSection()
	{
	}

	/// <summary>
	/// Reads the fields of this part from the specified stream.
	/// </summary>
	public virtual void ReadFrom(Stream stream)
	{
	}

	/// <summary>
	/// Writes the fields of this part to the specified stream.
	/// </summary>
	public virtual void WriteTo(Stream stream)
	{
	}

	/// <summary>
	/// Reads the fields of this part from the specified stream.
	/// </summary>
	public virtual bool TryReadFrom(Stream stream)
	{
		return true;
	}
}
