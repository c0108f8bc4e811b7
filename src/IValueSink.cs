/// <summary>
/// A data part made of a number of items that its parameter part counts.
/// </summary>
internal interface IValueSink
{
	/// <summary>
	/// Sets the number of items to read.
	/// </summary>
	void SetItemCount(byte count);

	/// <summary>
	/// Gets the number of items held.
	/// </summary>
	byte GetItemCount();
}
