using Simatic.Advanced;
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;

namespace Sinumerik.Advanced
{
/// <summary>
/// The exception that is thrown when an NCU specific error occurs.
/// </summary>
[Serializable]
public class NcuException : Exception
{
#region Constructors
//=======================================================================
//                                                              Constructors

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException() { }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(NckStatusCode code)
: this(new NckException(code))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(PlcStatusCode code)
: this(new PlcException(code))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(NckStatusCode code, Int32 socketCode)
: this(new NckException(code, socketCode))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(PlcStatusCode code, Int32 socketCode)
: this(new PlcException(code, socketCode))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(NckStatusCode code, Int32 socketCode, Exception inner)
: this(new NckException(code, socketCode, inner))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(PlcStatusCode code, Int32 socketCode, Exception inner)
: this(new PlcException(code, socketCode, inner))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(NckStatusCode code, Int32 socketCode, Exception inner, NckType type)
: this(new NckException(code, socketCode, inner, type))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
public NcuException(PlcStatusCode code, Int32 socketCode, Exception inner, PlcType type)
: this(new PlcException(code, socketCode, inner, type))
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
protected internal NcuException(Exception inner)
: base(GenerateMessage(inner), inner)
{ }

/// <summary>
/// Initializes a new instance of the <see cref="NcuException"/> class.
/// </summary>
/// <exception cref="SerializationException">
/// The class name is <see langword="null" /> or <see cref="P:Exception.HResult"/> is zero (0).</exception>
/// <exception cref="ArgumentNullException"><paramref name="info"/> is <see langword="null" />.</exception>
protected NcuException(SerializationInfo info, StreamingContext context)
: base(info, context)
{ }

//                                                              Constructors
//-----------------------------------------------------------------------
#endregion
#region Privates
//=======================================================================
//                                                                 Privates

internal static void ThrowTranslated(Exception exception)
{
	// Incorporating nested exception data

	// Integrating PLC implementation exception data

	var plcEx = exception as PlcException;
	// PLC and NCK library exceptions are wrapped, so the message gets a prefix and the original
	// becomes InnerException.
	if (plcEx != null)
		exception = new NcuException(plcEx);


	// Integrating NCK implementation exception data

	var nckEx = exception as NckException;
	if (nckEx != null)
		exception = new NcuException(nckEx);


	// Exception tracing

	PlcTrace.WriteErrorException(exception);


	// Throwing exception if possible

	var ncuEx = exception as NcuException;
	// An NcuException, whether passed in or just wrapped, is thrown without further wrapping.
	if (ncuEx != null)
		throw ncuEx;


	// Wrapping exceptions

	var code       = NckStatusCode.General;
	// Anything else is wrapped. A TimeoutException gets Timeout, a SocketException keeps its
	// socket error code, and all others get General with socket code 0.
	var socketCode = 0;
	if (exception is System.TimeoutException)
		code       = NckStatusCode.Timeout;
	else
	{
		var socketEx   = exception as SocketException;
		if (socketEx != null)
			socketCode = (Int32) socketEx.SocketErrorCode;
	}

	exception = new NcuException(code, socketCode, exception);
	// In this path both the original and the wrapper are traced.
	PlcTrace.WriteErrorException(exception);
	// Every path throws, so this method never returns normally.
	throw exception; // do not delete
}

/// <summary>
/// inner must not be null, since its Message is read. For example, a PlcException with message "m"
/// gives "Sinumerik Operate: PLC-related error. m".
/// </summary>
private static String GenerateMessage(Exception inner)
{
	var result = "Sinumerik Operate: ";

	if (inner is PlcException)
		result = "Sinumerik Operate: PLC-related error. ";
	else if (inner is NckException)
		result = "Sinumerik Operate: NCU-related error. ";

	return result + inner.Message;
}

//                                                                 Privates
//-----------------------------------------------------------------------
#endregion
}
}
