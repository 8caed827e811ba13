// Also declared in Contracts.cs (not yet built); keep one copy when that file builds.
public interface IProvider2 : ISplittable
{
    static abstract ColorSet Default { get; }
}
