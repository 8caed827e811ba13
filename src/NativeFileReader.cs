/*
 * Reads a path's reparse point data through DeviceIoControl. OpenFileHandle opens the path with
 * backup semantics and OpenReparsePoint, so the link itself is opened rather than its target.
 * TryGetReparseData fills a rented buffer and parses its header. TryQueryStatus returns the tag,
 * and ReadAllText returns a mount point's print name. Setting forceRefresh makes open and
 * control-code failures throw instead of returning false or null. Callers release the handle and
 * the buffer in finally blocks.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

public static partial class NativeFileReader
{
	/// <summary>
	/// The buffer is rented at this size, and the same constant is passed to DeviceIoControl as the
	/// output length.
	/// </summary>
	private const int BUFFER_SIZE = 16384;

	private const uint FSCTL_GET_REPARSE_POINT = 0x000900A8;

	public static bool TryQueryStatus(FilePath path, out ProjectFileInfo result, bool forceRefresh = false)
	{
		result = ProjectFileInfo.None;
		var pooled = ArrayHelpers.RentWrapper<byte>(BUFFER_SIZE, out var buffer, null);
		try
		{
			var hFile = OpenFileHandle(path, FileAccessRights.GenericRead, forceRefresh);
			try
			{
				Span<byte> span = buffer;
				if (!TryGetReparseData(hFile, ref span, out var exInfo, out _, forceRefresh))
				{
					return false;
				}
				// On any failure the caller sees ProjectFileInfo.None, set at entry.
				result = exInfo.ReparseTag;
				return true;
			}
			finally
			{
				hFile.Release();
			}
		}
		finally
		{
			pooled.Dispose();
		}
	}

	public static string? ReadAllText(FilePath path, bool forceRefresh = false)
	{
		var pooled = ArrayHelpers.RentWrapper<byte>(BUFFER_SIZE, out var buffer, null);
		try
		{
			var hFile = OpenFileHandle(path, FileAccessRights.GenericRead, forceRefresh);
			try
			{
				Span<byte> span = buffer;
				if (!TryGetReparseData(hFile, ref span, out var exInfo, out var rest, forceRefresh))
				{
					return null;
				}
				// Only mount point tags yield text; symbolic links and other tags return null.
				if (exInfo.ReparseTag != ProjectFileInfo.MountPoint)
				{
					return null;
				}
				// PrintName offset and length are byte counts into the data after the header,
				// viewed as UTF-16 chars; for example, offset 0 and length 20 give 10 characters.
				var slice = SpanCast.Cast<char>(rest.Slice(exInfo.PrintName.Offset, exInfo.PrintName.Length));
				// For example, a print name of UNC\server\share is returned as server\share.
				if (MemoryExtensions.StartsWith(slice, @"UNC\".AsSpan()))
				{
					slice = slice.Slice(@"UNC\".Length);
				}
				return new string(slice);
			}
			finally
			{
				hFile.Release();
			}
		}
		finally
		{
			pooled.Dispose();
		}
	}

	public static bool TryGetReparseData(ScopedResource<SafeFileHandle> handle, [In] ref Span<byte> scratch,
		out ReparseDataHeader result, out ReadOnlySpan<byte> rest, bool forceRefresh = false)
	{
		result = default;
		rest = default;
		// A handle that failed to open holds no resource, so the call returns false here even with
		// forceRefresh.
		if (!handle.TryGetResource(out var hFile))
		{
			return false;
		}
		if (ConsoleInterop.DeviceIoControl(hFile, FSCTL_GET_REPARSE_POINT, IntPtr.Zero, 0u,
			SpanUtilities.PinnedAddress<byte>(scratch), (uint)BUFFER_SIZE, out _, IntPtr.Zero))
		{
			if (SpanCast.TryRead<ReparseDataHeader>(scratch, out result))
			{
				// The variable part of the reply starts at DataOffset within the scratch buffer.
				rest = SpanUtilities.ReadOnlyViewOf<byte>(scratch.Slice((int)result.DataOffset));
				return true;
			}
			return false;
		}

		if (forceRefresh)
		{
			// The error is reported against the handle's root path.
			ThrowLastError(handle.Root, null);
		}
		return false;
	}

	public static ScopedResource<SafeFileHandle> OpenFileHandle(FilePath path, FileAccessRights access, bool forceRefresh = false)
	{
		// Sharing ReadWrite and Delete keeps other holders of the file from being blocked while
		// the handle is open.
		SafeFileHandle? hFile = ConsoleInterop.CreateFile(FilePath.ToStringOrEmpty(path), access, FileShare.ReadWrite | FileShare.Delete,
			IntPtr.Zero, FileMode.Open, FileFlagsAndAttributes.BackupSemantics | FileFlagsAndAttributes.OpenReparsePoint, IntPtr.Zero);
		if (hFile is null || hFile.IsInvalid)
		{
			// A failed open leaves a ScopedResource with a null handle rather than throwing,
			// unless forceRefresh is set.
			hFile?.Dispose();
			hFile = null;
			if (forceRefresh)
			{
				ThrowLastError(path, null);
			}
		}
		return new ScopedResource<SafeFileHandle>(path, hFile);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static ReparseError ToReparseError(int errorCode) =>
		errorCode < 4390 || errorCode > 4395 ? default : (ReparseError)errorCode;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static PathStyle ClassifyStatus(ProjectFileInfo tag) => tag switch
	{
		ProjectFileInfo.None => PathStyle.None,
		ProjectFileInfo.MountPoint => PathStyle.Junction,
		ProjectFileInfo.SymbolicLink or ProjectFileInfo.LinuxSymbolicLink => PathStyle.SymbolicLink,
		_ => PathStyle.Other,
	};
}
