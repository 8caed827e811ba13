using System;
using System.IO;
using System.Runtime.InteropServices;

partial class NativeFileReader
{
	/// <summary>Throws the last Win32 error (or <paramref name="errorCode"/>) for <paramref name="path"/>.</summary>
	private static void ThrowLastError(FilePath path, int? errorCode)
	{
		var code = errorCode ?? Marshal.GetLastWin32Error();
		Exception exception = ToReparseError(code) == default
			? new IOException(FilePath.ToStringOrEmpty(path), Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error()))
			: new ErrorInfo(ErrorInfo.ErrorCode.ReparsePoint, path, "") { Position = code };
		throw exception;
	}
}
