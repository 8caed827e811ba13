using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

public static partial class NativeFileReader
{
	private const int BUFFER_SIZE = 16384;

	private const uint FSCTL_GET_REPARSE_POINT = 0x000900A8;

	public static bool TryQueryStatus(EntryPath path, out ReparseTag result, bool forceRefresh = false)
	{
		result = ReparseTag.None;
		var pooled = BufferPool.Rent<byte>(BUFFER_SIZE, out var buffer, null);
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
				result = exInfo.Tag;
				return true;
			}
			finally
			{
				hFile.Release();
			}
		}
		finally
		{
			pooled.Release();
		}
	}

	public static string? ReadAllText(EntryPath path, bool forceRefresh = false)
	{
		var pooled = BufferPool.Rent<byte>(BUFFER_SIZE, out var buffer, null);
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
				if (exInfo.Tag != ReparseTag.MountPoint)
				{
					return null;
				}
				var slice = SpanReader.Cast<char>(rest.Slice(exInfo.PathInfo.PrintNameOffset, exInfo.PathInfo.PrintNameLength));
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
			pooled.Release();
		}
	}

	public static bool TryGetReparseData(PathHandle<SafeFileHandle> handle, [In] ref Span<byte> scratch,
		out ReparseData result, out ReadOnlySpan<byte> rest, bool forceRefresh = false)
	{
		result = default;
		rest = default;
		if (!handle.TryGetHandle(out var hFile))
		{
			return false;
		}
		if (NativeMethods.DeviceIoControl(hFile, FSCTL_GET_REPARSE_POINT, IntPtr.Zero, 0u,
			StatusJoiner.GetReference(scratch), (uint)BUFFER_SIZE, out _, IntPtr.Zero))
		{
			if (SpanReader.TryRead(scratch, out result))
			{
				rest = StatusJoiner.AsReadOnly(scratch.Slice(result.ExtendedOffset));
				return true;
			}
			return false;
		}

		if (forceRefresh)
		{
			ThrowLastError(handle.Path, null);
		}
		return false;
	}

	public static PathHandle<SafeFileHandle> OpenFileHandle(EntryPath path, FileAccessRights access, bool forceRefresh = false)
	{
		SafeFileHandle? hFile = NativeMethods.CreateFile(EntryPath.ToPath(path), access, FileShare.ReadWrite | FileShare.Delete,
			IntPtr.Zero, FileMode.Open, FileFlags.BackupSemantics | FileFlags.OpenReparsePoint, IntPtr.Zero);
		if (hFile is null || hFile.IsInvalid)
		{
			hFile?.Dispose();
			hFile = null;
			if (forceRefresh)
			{
				ThrowLastError(path, null);
			}
		}
		return new PathHandle<SafeFileHandle>(path, hFile);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static ReparseError ToReparseError(int errorCode) =>
		errorCode < 4390 || errorCode > 4395 ? default : (ReparseError)errorCode;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static LinkKind ClassifyStatus(ReparseTag tag) => tag switch
	{
		ReparseTag.None => LinkKind.None,
		ReparseTag.MountPoint => LinkKind.Junction,
		ReparseTag.Symlink or ReparseTag.LxSymlink => LinkKind.Symlink,
		_ => LinkKind.Unknown,
	};
}
