/*
 * Ends the process through Environment.FailFast for an OutOfMemoryException and returns true for
 * any other exception.
 */
using System;

internal static class ExceptionExtensions
{
	public static Boolean FailFastOnOutOfMemory(this Exception exception)
	{
		if (exception is OutOfMemoryException)
		{
			System.Environment.FailFast(exception.Message, exception);
		}
		return true;
	}
}
