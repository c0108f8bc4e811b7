/// <summary>
/// A request telegram that can be sent with a <see cref="Command" />.
/// </summary>
internal interface IOperation
{
	/// <summary>
	/// Creates the collector for the reply bytes of this request.
	/// </summary>
	ConfigContext CreateRequest();

	/// <summary>
	/// Creates the reply from the collected bytes.
	/// </summary>
	IResponse CreateTypedResponse(ConfigContext context);

	/// <summary>
	/// Sends this request and waits for the reply.
	/// </summary>
	IResponse Execute(Command command);
}
