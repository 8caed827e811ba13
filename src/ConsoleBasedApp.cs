/*
 * Constructors record the new session in Instance and, for ConsoleSession, also in Current, with
 * the base assignment made inside a logging scope.
 */
using System;

public abstract partial class ConsoleSessionBase : ObservableModel2
{
	protected ConsoleSessionBase()
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, default(ConsoleColor?), default(ConsoleColor?));
		try
		{
			Instance = this;
		}
		finally
		{
			// Disposing in finally closes the scope even when the assignment throws.
			scope.Dispose();
		}
	}
}

/// <summary>
/// 控制台应用程序
/// </summary>
public abstract partial class ConsoleSession : ConsoleSessionBase
{
	protected ConsoleSession()
	{
		Current = this;
	}
}
