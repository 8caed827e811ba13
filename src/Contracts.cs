/*
 * Declares the contracts that other parts of the program implement; there are no method bodies
 * here, only member signatures, interface inheritance and generic constraints. Several interfaces
 * are assembled from others, so an implementer of ICompositeHandler, IDocumentRoot or
 * ITextTransform must satisfy every inherited member as well as its own. The static abstract
 * members in IFactory2, IProvider2, IParser and IDefaultProvider belong to the implementing type,
 * not to an instance, and are reached through a generic type parameter, as in T.Default.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Parsing;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading;

public interface IRandomSource
{
    int Next();
    int Next(int maxValue);
    int Next(int minValue, int maxValue);
    double NextDouble();
    void NextBytes(Span<byte> buffer);
}

public interface IActionScheduler
{
    /// <summary>
    /// Both optional parameters default to null and CancellationToken.None, so a caller can pass
    /// only the action.
    /// </summary>
    void Invoke(Action action, HexDigit? priority = default, CancellationToken cancellationToken = default);
}

public interface ICompositeHandler : IRequestHandler, IValidatable2, ILicenseHost
{
    void ResetState();
    void FlushState();
}

public interface IJsonTypedObject : IJsonOnDeserialized, IJsonOnDeserializing, IJsonOnSerializing, IJsonOnSerialized
{
    JsonTypeInfo JsonTypeInfo { get; }
}

public interface ISpanSearcher<T>
{
    /// <summary>
    /// The out parameter lets a caller learn how much of the destination was filled, including when
    /// the method returns false.
    /// </summary>
    bool TryCopyTo(Span<T> destination, out int written);
}

public interface IValueSource2<out T>
{
    /// <summary>
    /// The out variance lets an IValueSource2&lt;string&gt; be used where an
    /// IValueSource2&lt;object&gt; is expected.
    /// </summary>
    T Value { get; }
}

public interface IStringBuilderVisitor
{
    bool WriteTo(StringBuilder builder);
}

public interface ITreeNode<out T>
{
    IEnumerable<T> Children { get; }
}

/// <summary>
/// The self-referencing constraint on TSource lets generic code call TSource.Create(source), and
/// 'allows ref struct' lets TResult be a ref struct such as Span&lt;T&gt;.
/// </summary>
public interface IFactory2<out TResult, in TSource>
    where TResult : allows ref struct
    where TSource : IFactory2<TResult, TSource>
{
    static abstract TResult Create(TSource source);
}

public interface INamed
{
    string Name3 { get; }
}

public interface IEventFilter : ILicenseHost
{
    bool ShouldInclude(ErrorInfo2 error, object sender, object state);
}

public interface IProvider2 : ISplittable
{
    static abstract ColorSet Default { get; }
}

public interface ICommandHandler2
{
    int Invoke(ParseResult parseResult, IConsole console);
}

public interface IFilterOptions
{
    IList<string> Include { get; }
    IList<string> Exclude { get; }
    Func<string, bool> Predicate { get; }
}

public interface IParser<TSelf, TChar> where TSelf : IParser<TSelf, TChar>
{
    /// <summary>
    /// Implementers return false instead of throwing on bad text, and the self-type constraint lets
    /// callers write TSelf.TryFromSpan through a type parameter.
    /// </summary>
    static abstract bool TryFromSpan(ReadOnlySpan<TChar> text, out TSelf result);
}

public interface IDefaultProvider<T> where T : allows ref struct
{
    static abstract T Default { get; }
}

public interface IRefreshStatus
{
    bool IsRefreshable { get; }
    bool CanRefresh { get; }
}

public interface ITextTransform : IGlobSource, IProviderSet, IFileTypeResolver, ISourceMerger
{
    string Build();
    string Combine(string left, string right);
}

public interface IFlagState
{
    bool IsActive { get; }
    bool IsLocked { get; }
}

public interface IExecutable<out T>
{
    T Execute();
}

public interface IToggleCheck : IFlagState
{
    bool IsSatisfied();
}

public interface IRefreshable : IRefreshStatus
{
    void Refresh();
}

public interface IValidatable2
{
    bool IsValid();
}

public interface IDocumentRoot : IEntryFilter, IDisposableEntry, IAnnotated, IRecordSource<FilePath, EntryKey>, IIndexed<string>, ILabelled, IBaseLabel, IAttributed, ITimestamped, INullableTimestamps, IScheduleWindow, IToggleable3
{
    INodeOwner Root { get; }
}

public interface IPairCollection<TLeft, TRight> : Checkable
    where TLeft : class, IContainer2<TLeft, TRight>, IEnumerableCursor<TLeft>, IPairSource<TLeft, TRight>
    where TRight : class, ILinkNode<TLeft, TRight>
{
    IEnumerable<TLeft> Left { get; }
    IEnumerable<TRight> Right { get; }
}

public interface IRequestHandler : IValidatable2, ILicenseHost
{
    bool TryHandle(ConnectionState state, bool force, out NotificationKind notification);
}
