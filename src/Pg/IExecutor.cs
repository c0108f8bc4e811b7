/// <summary>
/// A request telegram whose reply is of type <typeparamref name="TResponse" />.
/// </summary>
internal interface IExecutor<TResponse>
{
	/// <summary>
	/// Creates the reply from the collected bytes.
	/// </summary>
	TResponse CreateTypedResponse(ConfigContext context);
}
