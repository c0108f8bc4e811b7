using System.Diagnostics;
using System.IO;

/// <summary>
/// An S7 userdata request and its reply: the request is the S7 header (userdata), the parameter head
/// <typeparamref name="THeader" /> and the data <typeparamref name="TRequest" />; the reply is the S7 header,
/// the reply parameter (<see cref="DefaultDeviceConfig" />) and the data <typeparamref name="TResponse" />.
/// </summary>
internal class DeviceConfigurator<THeader, TRequest, TResponse> : IStreamSerializable
	where THeader : FrameHeader, new()
	where TRequest : IStreamSerializable, new()
	where TResponse : IStreamSerializable, new()
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DeviceSettings settings = new DeviceSettings(MessageKind.UserData);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly THeader header = new THeader();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TRequest request = new TRequest();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DefaultDeviceConfig replyHeader = new DefaultDeviceConfig();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TResponse response = new TResponse();

	/// <summary>
	/// Initializes a new instance of the <see cref="DeviceConfigurator{THeader, TRequest, TResponse}" /> class.
	/// </summary>
	public DeviceConfigurator()
	{
	}

	/// <summary>
	/// Initializes a new instance with the given reference in the S7 header.
	/// </summary>
	public DeviceConfigurator(ushort identifier)
	{
		this.settings.SetIdentifier(identifier);
	}

	/// <summary>Gets the parameter head of the request.</summary>
	public THeader GetHeader()
	{
		return this.header;
	}

	/// <summary>Gets the data of the request.</summary>
	public TRequest GetRequest()
	{
		return this.request;
	}

	/// <summary>Gets the parameter of the reply.</summary>
	public DefaultDeviceConfig GetReplyHeader()
	{
		return this.replyHeader;
	}

	/// <summary>Gets the data of the reply.</summary>
	public TResponse GetResponse()
	{
		return this.response;
	}

	/// <summary>Reads the reply telegram.</summary>
	public void ReadFrom(Stream stream)
	{
		if (!this.TryReadFrom(stream))
		{
			throw new InvalidDataException();
		}
	}

	/// <summary>Writes the request telegram.</summary>
	public void WriteTo(Stream stream)
	{
		byte[] parameter = TelegramWriter.GetBytes(this.header);
		byte[] data = TelegramWriter.GetBytes(this.request);
		this.settings.SetKind(MessageKind.UserData);
		this.settings.SetParameterLength((ushort)parameter.Length);
		this.settings.SetDataLength((ushort)data.Length);
		this.settings.WriteTo(stream);
		stream.Write(parameter, 0, parameter.Length);
		stream.Write(data, 0, data.Length);
	}

	/// <summary>Reads the reply telegram.</summary>
	public bool TryReadFrom(Stream stream)
	{
		DeviceSettings replySettings = new DeviceSettings();
		if (!replySettings.TryReadFrom(stream)
			|| !StreamExtensions2.TryReadExactBytes(stream, replySettings.GetParameterLength(), out byte[] parameter)
			|| !StreamExtensions2.TryReadExactBytes(stream, replySettings.GetDataLength(), out byte[] data))
		{
			return false;
		}
		using (MemoryStream parameterStream = new MemoryStream(parameter))
		{
			if (!this.replyHeader.TryReadFrom(parameterStream))
			{
				return false;
			}
		}
		TResponse reply = new TResponse();
		using (MemoryStream dataStream = new MemoryStream(data))
		{
			if (data.Length != 0 && !reply.TryReadFrom(dataStream))
			{
				return false;
			}
		}
		this.response = reply;
		return true;
	}
}
