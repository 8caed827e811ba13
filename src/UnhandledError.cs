using System;

/// <summary>
/// Describes an exception raised in the Windows Forms host.
/// This class cannot be inherited.
/// </summary>
public sealed class UnhandledError(Exception Exception) : ErrorInfo2(Exception);
