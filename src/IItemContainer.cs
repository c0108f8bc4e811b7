/// <summary>
/// A parameter part that carries the number of items of its data part.
/// </summary>
internal interface IItemContainer
{
	/// <summary>
	/// Gets the number of items.
	/// </summary>
	byte GetItemCount();

	/// <summary>
	/// Sets the number of items.
	/// </summary>
	void SetItemCount(byte count);
}
