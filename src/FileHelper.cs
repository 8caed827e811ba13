/*
 * Wraps a file path in an AppPath entry that opens streams, reports size and deletes the file, and
 * reads Windows reparse-point data through raw handles in FileHandleReader. FileHandleReader opens
 * a handle without following reparse points, fills a 16384-byte pooled buffer through
 * DeviceIoControl and parses a ReparseDataHeader from it; both public readers release the handle
 * in a finally block. The other types are small helpers: task and synchronization-context
 * wrappers, a retry loop, enum display-text lookups, a validated observable value, and
 * ObservableModel's field setters. Those setters validate, then assign, then notify, and they hold
 * notifications back while a write scope counted in referenceCount is open, unless the flags ask
 * otherwise.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Extensions.FileProviders;
using Microsoft.Win32.SafeHandles;

public partial class AppPath : FileSystemEntry, IDocumentRoot, IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3, IMarked, IAttributedValue, ITimestampedValue, IMomentStamp, ITimestamp, IDateStamp, ICountdown, IPathRoot, IFileInfo
{
    /// <summary>
    /// File entries report ColorModel.Full for both the timestamps they can read and the ones they
    /// can write.
    /// </summary>
    static ColorModel ITimestamped.ReadableTimestamps => ColorModel.Full;

    static ColorModel ITimestamped.WritableTimestamps => ColorModel.Full;

    /// <summary>
    /// Directory, ReparsePoint, Compressed and Encrypted are left out of the attribute set this
    /// entry type declares.
    /// </summary>
    static FileAttributes IAttributed.SupportedAttributes
        => FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive
           | FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.SparseFile | FileAttributes.NotContentIndexed;

    /// <inheritdoc />
    public AppPath(string path) : base(new FilePath(path, Priority3.File, false))
    {
    }

    /// <inheritdoc />
    public AppPath(FilePath path) : base(path.AsRooted())
    {
    }

    /// <inheritdoc />
    public AppPath(System.IO.FileInfo info) : base(new FilePath(((System.IO.FileSystemInfo)info).FullName, Priority3.File, false))
    {
        // Stores the caller's FileInfo in the inherited field, not only its FullName.
        fileSystemInfo = info;
    }

    /// <inheritdoc />
    public AppPath(System.IO.FileStream stream) : base(new FilePath(stream.Name, Priority3.File, false))
    {
    }

    /// <summary>
    /// The as-cast gives null rather than throwing when the refreshed info is not a FileInfo.
    /// </summary>
    public System.IO.FileInfo UnderlyingFileInfo { get => RefreshedInfo as System.IO.FileInfo; }

    /// <summary>
    /// Reports zero bytes for a missing file instead of reading FileInfo.Length, which throws
    /// FileNotFoundException when the file does not exist.
    /// </summary>
    public ByteSize Length => new ByteSize(((System.IO.FileSystemInfo)CoreHelpers.AssignOut<System.IO.FileInfo>(UnderlyingFileInfo, out var info)).Exists ? info.Length : 0L);

    public override DirectoryEntry Parent => base.Parent;

    /// <inheritdoc />
    protected internal override AppPath GetCachedInstance(bool? refresh = default) => cachedInfo ?? (cachedInfo = this.GetOrCreateCached<AppPath, System.IO.FileInfo>(refresh));
    /// <summary>
    /// FileMode.Open makes this throw when the file is missing rather than creating it.
    /// </summary>
    System.IO.Stream IFileInfo.CreateReadStream()
        => OpenStream(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, System.IO.FileOptions.None);

    bool IFileInfo.Exists => Exists;

    /// <summary>Determines whether the specified file exists.</summary>
    /// <param name="path">The file to check.</param>
    /// <returns><c>true</c> if the caller has the required permissions and <paramref name="path" /> contains the name of an existing file; otherwise, <c>false</c>. This method also returns <c>false</c> if <paramref name="path" /> is <c>null</c>, an invalid path, or a zero-length string. If the caller does not have sufficient permissions to read the specified file, no exception is thrown and the method returns false regardless of the existence of <paramref name="path" />.</returns>
    public static bool FileExists(string path)
        => File.Exists(path);

    /// <inheritdoc />
    public override bool DeleteFile(LayoutFlags flags = default(LayoutFlags))
        => TryDeletePath(FilePath.ToStringOrEmpty(PathValue), flags);

    /// <summary>
    /// Returns true when the file is deleted or counts as absent, and false when clearing read-only
    /// fails or a failed delete leaves the file in place. Exceptions other than
    /// DirectoryNotFoundException propagate unless VerifyOnFailure is set.
    /// </summary>
    public static bool TryDeletePath(string path, LayoutFlags flags = default(LayoutFlags))
    {
        // Evaluated as empty || (MissingIsSuccess && missing): an empty path always succeeds,
        // while a missing file skips the delete only when MissingIsSuccess is set.
        if (StringHelpers.IsNullOrEmptyText(path) || EnumHelpers.HasAnyFlag<LayoutFlags>(flags, LayoutFlags.MissingIsSuccess) && !File.Exists(path))
            return true; //File doesn't exist, return success

        // File.Delete fails on a read-only file, so a false result from ClearReadOnly ends the
        // call before any delete is tried.
        if (FileSystemEntry.ClearReadOnly(path, flags) == false)
            return false;

        try
        {
            // File.Delete does not throw for a missing file, only for a missing directory, which
            // the first catch handles.
            File.Delete(path);
            return true;
        }
        catch(DirectoryNotFoundException) { }
        catch
        {
            // With VerifyOnFailure, any other delete error is turned into a check that the file is
            // really gone, and a failing check yields false.
            if (EnumHelpers.HasAnyFlag<LayoutFlags>(flags, LayoutFlags.VerifyOnFailure))
                try
                {
                    return !File.Exists(path);
                }
                catch { return false; }
            // Without VerifyOnFailure the original exception is rethrown with its stack intact.
            throw;
        }

        // Reached only after DirectoryNotFoundException: with no directory the file can't exist,
        // so that counts as success.
        return true;
    }

    /// <inheritdoc />
    public override bool Equals(object other) => other is AppPath path && FilePath.IsSamePath(path.PathValue, PathValue);

    /// <summary>Opens a <see cref="T:System.IO.FileStream" /> on the specified path, with the specified mode, access, sharing options and buffer size.</summary>
    /// <param name="mode">A <see cref="T:System.IO.FileMode" /> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
    /// <param name="access">A <see cref="T:System.IO.FileAccess" /> value that specifies the operations that can be performed on the file.</param>
    /// <param name="share">A <see cref="T:System.IO.FileShare" /> value specifying the type of access other threads have to the file.</param>
    /// <param name="options">A <see cref="T:System.IO.FileOptions" /> value that represents the <c>options</c> that can be applied when creating a file. The default value for <c>options</c> is <see cref="F:System.IO.FileOptions.None" />.</param>
    /// <returns>A <see cref="T:System.IO.FileStream" /> instance configured with the specified options.</returns>
    public System.IO.FileStream OpenStream(System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share = System.IO.FileShare.Read, System.IO.FileOptions options = System.IO.FileOptions.None)
        => options != System.IO.FileOptions.None
                ? System.IO.File.Open(FilePath.ToStringOrEmpty(PathValue), new System.IO.FileStreamOptions { Mode = mode, Access = access, Share = share, Options = options })
                : System.IO.File.Open(FilePath.ToStringOrEmpty(PathValue), mode, access, share);

    /// <inheritdoc cref="System.IO.File.OpenRead(string)"/>
    public System.IO.FileStream OpenReadStream(System.IO.FileShare share = System.IO.FileShare.Read)
        => OpenStream(System.IO.FileMode.Open, System.IO.FileAccess.Read, share, System.IO.FileOptions.None);

    /// <inheritdoc cref="System.IO.File.OpenWrite(string)"/>
    public System.IO.FileStream OpenWriteStream(System.IO.FileShare share = System.IO.FileShare.None)
        => OpenStream(System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, share, System.IO.FileOptions.None);

    /// <summary>
    /// Unlike FromNullablePath, this passes a null path straight to the constructor.
    /// </summary>
    public static AppPath FromPath(string path)
        => new(path);

    public static AppPath FromLocator(FilePath path)
        => new(path);

    public static AppPath FromFileInfo(System.IO.FileInfo info)
        => info is not null
            ? new(info)
            : null;

    public static AppPath FromFileStream(System.IO.FileStream stream)
        => stream is not null
            ? new(stream)
            : null;

    public static AppPath FromNullablePath(string path)
        => path is not null
            ? new(path)
            : null;

    /// <summary>
    /// Behaves the same as FromLocator.
    /// </summary>
    public static AppPath FromLocatorValue(FilePath path)
        => new(path);

    /// <summary>
    /// Forwards to FromFileInfo, so null input gives null.
    /// </summary>
    public static AppPath FromFileInfoChecked(System.IO.FileInfo info)
        => FromFileInfo(info);

    /// <summary>
    /// Forwards to FromFileStream, so null input gives null.
    /// </summary>
    public static AppPath FromFileStreamChecked(System.IO.FileStream stream)
        => FromFileStream(stream);

    /// <summary>
    /// Null-safe ToString: a null entry gives a null string, not an empty one.
    /// </summary>
    public static string ToPathString(AppPath path)
        => path is null
            ? null
            : path.ToString();

    public static System.IO.FileInfo GetFileInfo(AppPath path)
        => path?.UnderlyingFileInfo;
}

/// <summary>
/// Opens raw Win32 handles to read a reparse point's tag or its mount-point target, and maps Win32
/// failures to exceptions.
/// </summary>
public static class FileHandleReader
{
    /// <summary>
    /// Control code passed to DeviceIoControl by TryReadSpan.
    /// </summary>
    private const uint GetReparsePointControlCode = 0x900A8;

    /// <summary>Reads the reparse tag of the given path.</summary>
    /// <param name="path">The path to examine.</param>
    /// <param name="tag">When this method returns <see langword="true" />, contains the reparse tag of the path.</param>
    /// <param name="throwOnError"><see langword="true" /> to throw when the path cannot be opened or queried; otherwise, <see langword="false" />.</param>
    /// <returns><see langword="true" /> if the reparse data was read; otherwise, <see langword="false" />.</returns>
    public static bool TryReadBytes(FilePath path, out ProjectFileInfo tag, bool throwOnError = false)
    {
        // Every false return leaves tag at its default value.
        tag = default;
        using PooledArray<byte> pooled = ArrayHelpers.RentWrapper<byte>(16384, out var buffer, null, false);
        // When throwOnError is false a failed open doesn't throw; the returned resource carries a
        // null handle, and TryReadSpan checks it through TryGetResource before querying.
        ScopedResource<SafeFileHandle> handle = OpenHandle(path, FileAccessRights.GenericRead, throwOnError);
        try
        {
            Span<byte> span = buffer;
            if (!TryReadSpan(handle, ref span, out ReparseDataHeader header, out _, throwOnError))
                return false;
            tag = header.ReparseTag;
            return true;
        }
        finally
        {
            // Releasing in finally closes the handle even when TryReadSpan throws.
            handle.Release();
        }
    }

    /// <summary>Gets the target of a mount point.</summary>
    /// <param name="path">The path to examine.</param>
    /// <param name="throwOnError"><see langword="true" /> to throw when the path cannot be opened or queried; otherwise, <see langword="false" />.</param>
    /// <returns>The target path, or <see langword="null" /> if the path is not a mount point.</returns>
    public static string ReadText(FilePath path, bool throwOnError = false)
    {
        using PooledArray<byte> pooled = ArrayHelpers.RentWrapper<byte>(16384, out var buffer, null, false);
        ScopedResource<SafeFileHandle> handle = OpenHandle(path, FileAccessRights.GenericRead, throwOnError);
        try
        {
            Span<byte> span = buffer;
            if (!TryReadSpan(handle, ref span, out ReparseDataHeader header, out var data, throwOnError))
                return null;
            // Only the MountPoint tag yields a target; symbolic links and other tags return null.
            if (header.ReparseTag != ProjectFileInfo.MountPoint)
                return null;
            // SubstituteName's offset and length index into the data that follows the header, and
            // the sliced bytes are reinterpreted as chars.
            var target = SpanCast.Cast<char>(data.Slice((int)header.SubstituteName.Offset, (int)header.SubstituteName.Length));
            // Strips the prefix produced by Decoder2.Decode when the target starts with it, so
            // only the part after it is returned.
            if (System.MemoryExtensions.StartsWith<char>(target, Decoder2.Decode(@"\\?\").AsSpan()))
                target = target[Decoder2.Decode(@"\\?\").Length..];
            return new(target);
        }
        finally
        {
            handle.Release();
        }
    }

    /// <summary>
    /// Fills the buffer with the reparse data and splits it into the fixed header and the variable
    /// data that starts at header.DataOffset.
    /// </summary>
    public static bool TryReadSpan(ScopedResource<SafeFileHandle> handle, [In] ref Span<byte> buffer, out ReparseDataHeader header, out ReadOnlySpan<byte> data,
                                   bool throwOnError = false)
    {
        header = default;
        data = default;
        // With no usable handle this returns false without throwing, even when throwOnError is
        // set.
        if (handle.TryGetResource(out var fileHandle))
        {
            // The output size passed is 16384 bytes, the size both callers rent, and the buffer's
            // address is pinned for the native call.
            if (ConsoleInterop.DeviceIoControl(fileHandle, GetReparsePointControlCode, IntPtr.Zero, 0u, SpanUtilities.PinnedAddress<byte>(buffer), 16384u, out _, IntPtr.Zero))
            {
                // Returns false if the header can't be read from the start of the buffer.
                if (SpanCast.TryRead<ReparseDataHeader>(buffer, out header))
                {
                    // Offsets inside the header, such as SubstituteName.Offset, are relative to
                    // this data slice, not to the buffer start.
                    data = SpanUtilities.ReadOnlyViewOf<byte>(buffer[(int)header.DataOffset..]);
                    return true;
                }

                return false;
            }

            // Throws only for a failed DeviceIoControl, reading the last Win32 error set by that
            // call.
            if (throwOnError)
                ThrowIoError(handle.Root);
        }

        return false;
    }

    /// <summary>
    /// Opens the path for use by the reparse readers and returns it paired with its path, so error
    /// messages can name the file.
    /// </summary>
    public static ScopedResource<SafeFileHandle> OpenHandle(FilePath path, FileAccessRights access, bool throwOnError = false)
    {
        // BackupSemantics lets directories be opened as handles, OpenReparsePoint opens the link
        // itself rather than its target, and the share mode lets other openers read, write or
        // delete at the same time.
        var handle = ConsoleInterop.CreateFile(FilePath.ToStringOrEmpty(path), access, FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Open,
                                               FileFlagsAndAttributes.BackupSemantics | FileFlagsAndAttributes.OpenReparsePoint, IntPtr.Zero);
        // An invalid handle is disposed and replaced by null, so callers see only a usable handle
        // or none.
        if (handle is null || ((SafeHandle)handle).IsInvalid)
        {
            ((SafeHandle)handle)?.Dispose();
            handle = null;
            if (throwOnError)
                ThrowIoError(path);
        }

        return new(path, handle);
    }

    /// <summary>
    /// Codes inside the inclusive range 4390 to 4395 are cast to ReparseError and all others become
    /// default; for example 4392 is kept, while 5 gives default.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ReparseError ToReparseError(int code)
        => 4390 <= code && code <= 4395
                ? (ReparseError)code
                : default;

    /// <summary>
    /// Both symbolic-link tags map to SymbolicLink, MountPoint to Junction, no tag to Regular, and
    /// any other tag to Other.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PathStyle ToStatusKind(ProjectFileInfo tag)
        => tag switch
           {
               ProjectFileInfo.None => PathStyle.Regular,
               ProjectFileInfo.SymbolicLink or ProjectFileInfo.LinuxSymbolicLink => PathStyle.SymbolicLink,
               ProjectFileInfo.MountPoint => PathStyle.Junction,
               _ => PathStyle.Other
           };

    /// <summary>
    /// Must run right after the failing native call, because any later call could overwrite the
    /// last Win32 error read here.
    /// </summary>
    private static void ThrowIoError(FilePath path = default, int? errorCode = default)
    {
        var code = errorCode ?? System.Runtime.InteropServices.Marshal.GetLastWin32Error();
        // Reparse-range codes become an ErrorInfo with the code in Position; other codes become an
        // IOException whose message is the path and whose inner exception comes from the last
        // Win32 error's HRESULT.
        Exception exception = ToReparseError(code) == default
            ? new System.IO.IOException(FilePath.ToStringOrEmpty(path), System.Runtime.InteropServices.Marshal.GetExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error()))
            : new ErrorInfo(ErrorInfo.ErrorCode.ReparsePoint, path, "") { Position = code };
        throw exception;
    }
}

internal sealed class UnsafeSpans
{
    /// <summary>
    /// Views a readonly reference to T0 as length elements of T1 without copying or bounds checks,
    /// so length times the size of T1 must fit inside the value; for example, a 16-byte struct read
    /// as bytes takes a length of at most 16.
    /// </summary>
    internal static ReadOnlySpan<T1> CreateReadOnlySpanOf<T0, T1>(in T0 value, int length)
        => System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref Unsafe.As<T0, T1>(ref Unsafe.AsRef(in value)), length);

    /// <summary>
    /// The index is counted in T1 units from the start of source; with T0 long and T1 int, index 1
    /// refers to bytes 4 to 7.
    /// </summary>
    internal static ref T1 GetRefAt<T0, T1>(ref T0 source, int index)
        => ref Unsafe.Add(ref Unsafe.As<T0, T1>(ref source), index);

    internal static void ThrowSwitchError(object value)
        => throw new System.Runtime.CompilerServices.SwitchExpressionException(value);
}

public static class TaskHelpers
{
    public static AsyncHelpers WrapTask(Task task)
        => new(task);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Task<T0> FromResult<T0>(T0 value) => Task.FromResult(value);

    /// <summary>
    /// Blocks the calling thread; GetAwaiter().GetResult() rethrows the task's own exception, not
    /// an AggregateException.
    /// </summary>
    public static T0 GetResultSync<T0>(Task<T0> task) => task.GetAwaiter().GetResult();

    /// <summary>
    /// RunContinuationsAsynchronously stops awaiting code from running inline on the thread that
    /// completes the source, such as the context thread in PostAsync.
    /// </summary>
    public static TaskCompletionSource<T0> CreateCompletionSource<T0>() => new(TaskCreationOptions.RunContinuationsAsynchronously);
}

public partial class ValidatedProperty<T0> : ValueSubject<T0>, IEnumerable, Checkable, ICommandLifecycle, IValueHolder<T0>, IBindable<T0>, IBounded<T0>, IObserver<T0>, INotifyPropertyChanged, INotifyDataErrorInfo, IDisposable
{
    /// <inheritdoc />
    public ValidatedProperty(T0 value, ValidateFunc<T0, string> validator = null, PublishedSubjectOptions options = PublishedSubjectOptions.Default) : base(value, options)
        => this.validator = validator;

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged
    {
        // Lock-free subscribe: the combined delegate is swapped in only if the field still holds
        // the value read, otherwise the loop retries with the newer value, so concurrent adds
        // aren't lost.
        add
        {
            var current = System.Threading.Volatile.Read(ref propertyChangedHandler);
            PropertyChangedEventHandler expected;
            do
            {
                expected = current;
                PropertyChangedEventHandler combined = (PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, combined, expected);
            } while (current != expected);
        }
        // Same compare-and-swap retry as add, so a concurrent add or remove is not overwritten.
        remove
        {
            var current = System.Threading.Volatile.Read(ref propertyChangedHandler);
            PropertyChangedEventHandler expected;
            do
            {
                expected = current;
                PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, remaining, expected);
            } while (current != expected);
        }
    }

    /// <inheritdoc />
    protected sealed override bool FilterValue(T0 current, ref T0 proposed)
    {
        // With no validator every value is accepted and no error events are raised.
        if (validator is null) return true;
        var error = validator(proposed);
        // Error events fire only when the validation result differs from the previous one, so a
        // value that stays invalid raises them once.
        if (Result2<string>.AreNotEqual(error, lastError))
        {
            lastError = error;
            // ErrorsChanged is raised before the HasErrors property change.
            errorsChangedHandler?.Invoke(this, ObservableModel2.ErrorsChangedArgs);
            propertyChangedHandler?.Invoke(this, ObservableModel2.HasErrorsChangedArgs);
        }

        // The return value is the validator's IsOk, so an invalid proposal gives false.
        return error.IsOk;
    }

    /// <summary>
    /// Completes the subject with success first, then runs the OnDisposing hook.
    /// </summary>
    public void Dispose()
    {
        CompleteCore(R3.Result.Success, true);
        OnDisposing();
    }

    /// <inheritdoc />
    protected sealed override void PublishValue(T0 oldValue, T0 newValue)
        => propertyChangedHandler?.Invoke(this, ObservableModel2.ValueChangedArgs);

    /// <summary>Called when this instance is disposed.</summary>
    protected virtual void OnDisposing()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ValidatedProperty<T0> Create(T0 value)
        => new(value, null);
}

public static class EnumDisplay
{
    /// <summary>
    /// Assigns the attribute and returns whether one was found, so attribute is null exactly when
    /// the result is false.
    /// </summary>
    public static bool TryGetAttribute<T0>(System.Reflection.MemberInfo member, out T0 attribute, bool inherit = false) where T0 : Attribute
        => !((attribute = member.GetCustomAttribute<T0>(inherit)) is null);

    public static FormattedTextAttribute GetEnumDescriptor<T0>(T0 value, string fallback = null) where T0 : struct, Enum =>
        EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value] ?? new(fallback ?? value.ToString(), "", "", '\u200B', "", "", "", default(CodeKind));

    public static string GetDisplayName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value];
        // Primary text, or the fallback or enum name when the value has no FormattedTextAttribute.
        return attribute is null ? fallback ?? value.ToString() : attribute.Primary;
    }

    public static string GetShortName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value];
        // Same lookup as GetDisplayName but returns the Secondary text.
        return attribute is null ? fallback ?? value.ToString() : attribute.Secondary;
    }

    public static string GetPromptText<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value];
        // Same lookup but returns the Alternate text.
        return attribute is null ? fallback ?? value.ToString() : attribute.Alternate;
    }

    public static string GetGroupName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        // Unlike the three getters above, this reads TextAttribute.
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<TextAttribute>.AttributeByValue[value];
        return attribute is null ? fallback ?? value.ToString() : attribute.PlainText;
    }

    public static string GetDescription<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        // Reads StringValueAttribute, a separate attribute from the ones used above.
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<StringValueAttribute>.AttributeByValue[value];
        return attribute is null ? fallback ?? value.ToString() : attribute.Value;
    }
}

public interface INamedValue<T0> : ILabelled, IBaseLabel, IValueHolder<T0>, IDisplayable, IPair<T0>, IUniformPair<T0>, IValuePair<T0, T0>, ITuple, IBoundsPair<T0, T0>, IColorChannels<T0>, IBounded2, ISpanSearcher<T0>, IStructuralTuple<T0>
{
    /// <summary>
    /// Gives an empty string instead of null when Label is null.
    /// </summary>
    public string GetPropertyNameOrEmpty() => Label ?? "";
}

public static class SyncContextHelpers
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int IncrementAndGet(ref int counter) => System.Threading.Interlocked.Increment(ref counter);

    /// <summary>
    /// Send runs the action synchronously on the context, and the action travels as the state
    /// argument so the lambda captures nothing.
    /// </summary>
    public static void Send(SynchronizationContext context, Action action) => context.Send(state =>
                                                                                           {
                                                                                               var callback = (Action)state;
                                                                                               callback();
                                                                                           },
                                                                                       action);

    /// <summary>
    /// Returns a task that completes once the posted action has run on the context, with any
    /// exception moved into the task rather than thrown on the context.
    /// </summary>
    public static Task PostAsync(SynchronizationContext context, Action action)
    {
        var completion = TaskHelpers.CreateCompletionSource<object>();
        context.Post(state =>
                     {
                         var callback = (Action)state;
                         try
                         {
                             callback();
                             completion.TrySetResult(default);
                         }
                         catch (Exception exception)
                         {
                             completion.TrySetException(exception);
                         }
                     },
                     action);
        return completion.Task;
    }
}

/// <summary>
/// Runs an action again after caught failures, with an optional blocking delay between tries.
/// </summary>
public static class RetryHelper
{
    /// <summary>
    /// Retries after any Exception.
    /// </summary>
    public static bool TryRetry(Action action, int maxAttempts, System.TimeSpan delay, out int attempts)
        => TryRetryOnException<Exception>(action, maxAttempts, delay, out attempts);

    /// <summary>
    /// Example: maxAttempts 3 with an action that always throws runs it three times, waits twice,
    /// and returns false with attempts 3. A maxAttempts of zero or less gives a single try, and
    /// exceptions that aren't T0 propagate at once.
    /// </summary>
    public static bool TryRetryOnException<T0>(Action action, int maxAttempts, System.TimeSpan delay, out int attempts) where T0 : Exception
    {
        attempts = 0;
        var failed = false;
        while (true)
            try
            {
                // Reset on each pass so that a final success returns true.
                failed = false;
                attempts++;
                action();
                break;
            }
            catch (T0)
            {
                failed = true;
                if (maxAttempts <= 0 || attempts >= maxAttempts)
                    break;

                // A zero or negative delay retries at once; otherwise Wait blocks the current
                // thread for the delay.
                if (delay.TotalMilliseconds > 0)
                    System.Threading.Tasks.Task.Delay(delay).Wait();
            }

        return !failed;
    }
}

public abstract partial class ObservableModel : NotifyingObject, IObservableModelBase
{
    protected virtual bool ValidateValue<T0>(T0 newValue, T0 oldValue, ValidateFunc<T0, string> validator = null,
                                             ChangeFlags flags = default(ChangeFlags), string propertyName = null)
    {
        // SkipValidation bypasses the check, and a null validator counts as passing. On failure,
        // AcceptInvalid still returns true, so the invalid value gets assigned.
        if ((flags & ChangeFlags.SkipValidation) == 0 && !Result2<string>.IsOkValue(validator != null ? validator(newValue) : Result2<string>.FromFlag(true)))
            return (flags & ChangeFlags.AcceptInvalid) != 0;

        return true;
    }

    protected virtual bool ShouldRaiseChanged<T0>(T0 newValue, T0 oldValue, ChangeFlags flags = default(ChangeFlags), string propertyName = null)
        => true;

    /// <summary>
    /// Force skips the equality test; an equal value without Force returns false and leaves the
    /// field and notifications untouched.
    /// </summary>
    protected internal bool SetField<T0>(ref T0 field, T0 value, ValidateFunc<T0, string> validator = null, ChangeFlags flags = default(ChangeFlags), string propertyName = null) where T0 : struct, System.IEquatable<T0>
        => (flags & ChangeFlags.Force) != 0 || !field.Equals(value)
                ? this.SetValueCore<T0>(ref field, value, validator, flags, propertyName, out _)
                : false;

    protected internal bool SetEnumField<T0>(ref T0 field, [In] ref T0 value, ValidateFunc<T0, string> validator = null, ChangeFlags flags = default(ChangeFlags), string propertyName = null, uint discriminator = default) where T0 : struct, Enum
        => (flags & ChangeFlags.Force) != 0 || !EnumHelpers.AreEqual<T0>(field, value)
                ? this.SetValueCore<T0>(ref field, value, validator, flags, propertyName, out _)
                : false;

    /// <summary>
    /// Counts as unchanged when both are null, the references are the same, or T0 implements
    /// IEquatable and reports equal; for example a field holding "a" and a new string "a" returns
    /// false. Setting a non-null field to null always goes on to assignment.
    /// </summary>
    protected internal bool SetReferenceField<T0>(ref T0 field, T0 value, ValidateFunc<T0, string> validator = null, ChangeFlags flags = default(ChangeFlags), string propertyName = null, int discriminator = default(int))
        where T0 : class
        => ((flags & ChangeFlags.Force) == 0
                    && (field is not null
                                  ? value is not null && (ReferenceEquals(field, value) || (field as System.IEquatable<T0>)?.Equals(value) == true)
                                  : value is null))
                ? false
                : this.SetValueCore<T0>(ref field, value, validator, flags, propertyName, out _);

    /// <summary>
    /// Returns whether the value was assigned; notification follows only when TryAssign also
    /// reports changed.
    /// </summary>
    internal bool SetValueCore<T0>(ref T0 field, T0 value, ValidateFunc<T0, string> validator, ChangeFlags flags, string propertyName, out bool changed)
    {
        var assigned = this.TryAssign<T0>(ref field, value, validator, flags, propertyName, out changed, out var oldValue);
        if (changed)
            this.NotifyChanged<T0>(value, oldValue, flags, propertyName);
        return assigned;
    }

    /// <summary>
    /// oldValue is captured before validation, and a rejected value leaves the field unchanged.
    /// </summary>
    private bool TryAssign<T0>(ref T0 field, T0 value, ValidateFunc<T0, string> validator, ChangeFlags flags, string propertyName, out bool changed, out T0 oldValue)
    {
        changed = false;
        oldValue = field;
        if (!this.ValidateValue<T0>(value, oldValue, validator, flags, propertyName))
            return false;

        field = value;
        // Notifies only when the hook agrees, Silent is unset, and either NotifyWhileWriting is
        // set or no write scope is open.
        changed = this.ShouldRaiseChanged<T0>(value, oldValue, flags, propertyName) && (flags & ChangeFlags.Silent) == 0 && ((flags & ChangeFlags.NotifyWhileWriting) != 0 || HasWriters == false);
        return true;
    }

    /// <summary>
    /// Hidden from XML and JSON serialization and from property browsers.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    [Browsable(false)]
    public bool HasWriters => System.Threading.Volatile.Read(ref referenceCount) > 0;

    public ConditionalRef BeginWrite(bool raiseIdle)
    {
        // The returned ConditionalRef is built on referenceCount with CheckIdle as its callback;
        // OnWriteStarted runs after it is created.
        var result = ConditionalRef.Create(ref referenceCount, CheckIdle, raiseIdle);
        OnWriteStarted();
        return result;
    }

    public ConditionalRef BeginWriteDefault()
        => BeginWrite(false);

    protected virtual void OnWriteStarted()
    {
    }

    /// <summary>
    /// Ends one write scope by hand and returns whether the model is now idle.
    /// </summary>
    public bool TryEndWrite(bool raiseIdle = false)
    {
        // A count of int.MaxValue makes this return false without decrementing.
        if (System.Threading.Volatile.Read(ref referenceCount) == int.MaxValue)
            return false;
        // Decrements only from a positive count, so this method never takes the counter below zero
        // on its own.
        if (System.Threading.Volatile.Read(ref referenceCount) > 0)
            System.Threading.Interlocked.Decrement(ref referenceCount);
        return CheckIdle(raiseIdle);
    }

    private bool CheckIdle(bool raiseIdle)
    {
        // Idle means a count below 1; OnIdle runs only when the caller asks for it and the model
        // is idle.
        var idle = System.Threading.Volatile.Read(ref referenceCount) < 1;
        if (raiseIdle && idle)
            OnIdle();
        return idle;
    }

    protected virtual void OnIdle()
    {
    }

    /// <summary>
    /// Hidden from property browsers; returns the instance's runtime type, not the declared one.
    /// </summary>
    [Browsable(false)]
    public Type RuntimeType => GetType();
}
