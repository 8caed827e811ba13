/// <summary>
/// Options of a <see cref="ValueSubject{T}"/> (also passed as SubjectOptions, ValueOptions and ObservableOptions).
/// </summary>
[Flags]
public enum PublishedSubjectOptions
{
    Default = 0,
    WithLock = 1 << 0,
    MarkInMutation = 1 << 1,
}
