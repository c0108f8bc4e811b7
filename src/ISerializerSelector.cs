/// <summary>
/// A value that names the encoder that reads and writes it.
/// </summary>
internal interface ISerializerSelector<T>
{
	/// <summary>
	/// Gets the encoder for values of this type.
	/// </summary>
	Encoder<T> GetFormatter();
}
