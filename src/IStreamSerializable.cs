using System.IO;

/// <summary>
/// A part of a telegram that reads and writes its own fields from and to a stream.
/// </summary>
internal interface IStreamSerializable
{
	/// <summary>
	/// Reads the fields of this object from the specified stream.
	/// </summary>
	void ReadFrom(Stream stream);

	/// <summary>
	/// Writes the fields of this object to the specified stream.
	/// </summary>
	void WriteTo(Stream stream);

	/// <summary>
	/// Reads the fields of this object from the specified stream.
	/// </summary>
	/// <returns><see langword="true" /> if all fields were read, otherwise <see langword="false" />.</returns>
	bool TryReadFrom(Stream stream);
}
