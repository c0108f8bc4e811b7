/// <summary>
/// A telegram made of an S7 header, a parameter part and a data part.
/// </summary>
internal interface ITelegram
{
	/// <summary>
	/// Gets the header of the telegram.
	/// </summary>
	HeaderSection GetHeader();

	/// <summary>
	/// Gets the parameter part of the telegram.
	/// </summary>
	BaseRecord GetBody();

	/// <summary>
	/// Gets the data part of the telegram.
	/// </summary>
	DataSection GetFooter();
}
