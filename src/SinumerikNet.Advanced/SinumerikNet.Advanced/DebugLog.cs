/*
 * Keeps one process-wide debug log behind a static flag. While the flag is on, Write formats a
 * message and hands it to the sink delegate, or to the writer's WriteLine when no sink is set. It
 * then raises the Logged event with the same text. WriteDump turns a byte buffer, or a message
 * serialized through TelegramWriter, into a hex dump framed by two lines of 100 dashes and sends
 * each part through Write. All state sits in static fields, so every caller shares one sink,
 * writer, handler list and flag.
 */
using System;
using System.IO;
using System.Threading;

internal static class DebugLog
{
	public static TextWriter Writer()
	{
		return DebugLog.writer;
	}

	public static void Writer(TextWriter value)
	{
		DebugLog.writer = value;
	}

	public static Action<String> Sink()
	{
		return DebugLog.sink;
	}

	public static void Sink(Action<String> value)
	{
		DebugLog.sink = value;
	}

	public static void AddLogged(EventHandler<TextEventArgs> value)
	{
		EventHandler<TextEventArgs> eventHandler = DebugLog.logged;
		EventHandler<TextEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<TextEventArgs> value2 = (EventHandler<TextEventArgs>)Delegate.Combine(eventHandler2, value);
			// Stores the combined delegate only if the field still holds the value read before. If
			// another thread changed it meanwhile, the loop retries with the newer value, so
			// concurrent subscriptions are not lost.
			eventHandler = Interlocked.CompareExchange<EventHandler<TextEventArgs>>(ref DebugLog.logged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public static void RemoveLogged(EventHandler<TextEventArgs> value)
	{
		EventHandler<TextEventArgs> eventHandler = DebugLog.logged;
		EventHandler<TextEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<TextEventArgs> value2 = (EventHandler<TextEventArgs>)Delegate.Remove(eventHandler2, value);
			// Same retry loop as AddLogged, so a concurrent add or remove is not overwritten.
			eventHandler = Interlocked.CompareExchange<EventHandler<TextEventArgs>>(ref DebugLog.logged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public static Boolean IsEnabled()
	{
		return DebugLog.enabled;
	}

	public static void IsEnabled(Boolean value)
	{
		DebugLog.enabled = value;
	}

	public static void Write(String format, params Object[] args)
	{
		if (DebugLog.IsEnabled())
		{
			String text = format;
			// With no arguments the format text is logged as is, so text such as "{x}" is written
			// literally instead of going through String.Format.
			if (args.Length != 0)
			{
				text = String.Format(format, args);
			}
			// A sink takes precedence over the writer; the writer is used only while no sink is
			// set.
			Action<String> action = DebugLog.Sink();
			if (action == null)
			{
				TextWriter output = DebugLog.Writer();
				if (output != null)
				{
					action = new Action<String>(output.WriteLine);
				}
				else
				{
					action = DebugLog.Sink();
				}
			}
			if (action != null)
			{
				action(text);
			}
			// The event fires even when neither a sink nor a writer is set.
			DebugLog.RaiseLogged(text);
		}
	}

	public static void WriteDump(ReadOnlyMemory<Byte> buffer)
	{
		if (DebugLog.IsEnabled())
		{
			// An empty buffer writes nothing, not even the dash lines.
			if (buffer.Length == 0)
			{
				return;
			}
			DebugLog.Write(new String('-', 100), Array.Empty<Object>());
			DebugLog.Write(ByteArrayExtensions.ToHexDump(buffer.ToArray()), Array.Empty<Object>());
			DebugLog.Write(new String('-', 100), Array.Empty<Object>());
		}
	}

	internal static void WriteDump(IStreamSerializable message)
	{
		// The message is not serialized at all while logging is off.
		if (DebugLog.IsEnabled() && message != null)
		{
			DebugLog.WriteDump((ReadOnlyMemory<Byte>)TelegramWriter.GetBytes(message));
		}
	}

	private static void OnLogged(TextEventArgs e)
	{
		// Copying the field to a local first means a handler removed on another thread after the
		// null check is still a valid delegate to call. The sender is null because the class is
		// static.
		EventHandler<TextEventArgs> eventHandler = DebugLog.logged;
		if (eventHandler == null)
		{
			return;
		}
		eventHandler(null, e);
	}

	private static void RaiseLogged(String message)
	{
		DebugLog.OnLogged(new TextEventArgs(message));
	}

	private static TextWriter writer;

	private static Action<String> sink;

	private static EventHandler<TextEventArgs> logged;

	/// <summary>
	/// Starts as false, so nothing is logged until IsEnabled(true) is called.
	/// </summary>
	private static Boolean enabled;
}
