/// <summary>
/// An S7 userdata request whose data is a counted list of items (<typeparamref name="TBody"/> holding
/// <typeparamref name="TItem"/>), and its reply <typeparamref name="TResponse"/>.
/// </summary>
/// <typeparam name="TBody">The list sent as the data of the request.</typeparam>
/// <typeparam name="TItem">The items of the list.</typeparam>
/// <typeparam name="TResponse">The data of the reply.</typeparam>
internal class LicenseGroup<TBody, TItem, TResponse> : DeviceConfigurator<FrameHeader, TBody, TResponse>
	where TBody : ListBlockBase<TItem>, new()
	where TItem : LicenseHeader, new()
	where TResponse : IStreamSerializable, new()
{
	/// <summary>
	/// Initializes a new instance of the <see cref="LicenseGroup{TBody, TItem, TResponse}"/> class.
	/// </summary>
	public LicenseGroup()
	{
	}

	/// <summary>Gets the request, to set the type of its parameter head (same as <see cref="GetBody"/>).</summary>
	/// <returns>This request.</returns>
	public LicenseGroup<TBody, TItem, TResponse> d()
	{
		return this;
	}

	/// <summary>Gets the request, to set the type of its parameter head (same as <see cref="d"/>).</summary>
	/// <returns>This request.</returns>
	public LicenseGroup<TBody, TItem, TResponse> GetBody()
	{
		return this;
	}

	/// <summary>Sets the type nibble of the parameter head (same as <see cref="SetFlag"/>).</summary>
	/// <param name="flag">The type.</param>
	public void a(ConfigFlag flag)
	{
		this.GetHeader().Mode(flag);
	}

	/// <summary>Sets the type nibble of the parameter head.</summary>
	/// <param name="flag">The type.</param>
	public void SetFlag(ConfigFlag flag)
	{
		this.GetHeader().Mode(flag);
	}
}
