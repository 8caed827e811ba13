/*
 * Reports whether the process has a console window and a real Console.Out writer. It can also
 * allocate or attach a console through ConsoleInterop and then point Console.Out and Console.Error
 * at auto-flushing writers on the standard streams.
 */
using System;
using System.IO;

public static class ConsoleHelper
{
	public static bool HasConsoleWindow
	{
		get
		{
			return Console.LargestWindowWidth != 0;
		}
	}

	public static bool HasConsoleOutput
	{
		get
		{
			return !ReferenceEquals(Console.Out, TextWriter.Null);
		}
	}

	public static bool IsConsoleAvailable
	{
		get
		{
			return HasConsoleWindow && HasConsoleOutput;
		}
	}

	/// <summary>
	/// Allocates a console (process id 0) or attaches to the console of a process, then optionally redirects the standard streams to it
	/// </summary>
	public static bool TryRedirectConsole(int processId = -1, bool redirectStreams = true, Action<Exception>? onError = null)
	{
		bool attached = false;
		try
		{
			// Zero selects allocation, and any other id, including the default -1, goes to
			// AttachConsole. A thrown exception goes to onError and leaves attached false.
			attached = processId == 0 ? ConsoleInterop.AllocateConsole() : ConsoleInterop.AttachConsole(processId);
		}
		catch (Exception exception)
		{
			onError?.Invoke(exception);
		}
		if (attached && redirectStreams)
		{
			Console.SetOut(CreateSynchronizedWriter(Console.OpenStandardOutput()));
			Console.SetError(CreateSynchronizedWriter(Console.OpenStandardError()));
		}
		return attached;
	}

	public static TextWriter CreateSynchronizedWriter(Stream stream)
	{
		if (!ReferenceEquals(stream, Stream.Null))
		{
			// AutoFlush pushes each write out at once, and the final true keeps the stream open
			// when the writer is disposed.
			return TextWriter.Synchronized(new StreamWriter(stream, StringEncodingHelper.GetEncodingWithoutPreamble(Console.OutputEncoding), 256, true) { AutoFlush = true });
		}
		return TextWriter.Null;
	}
}
