/// <summary>
/// A reply telegram that reads itself from the bytes collected for its request.
/// </summary>
internal interface IResponse
{
	/// <summary>
	/// Reads the reply from the collected bytes.
	/// </summary>
	void ReadResponse(ConfigContext context);
}
