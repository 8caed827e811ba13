/*
 * Holds a string value that is passed through StringRestorer.Restore before the base stores it.
 */
#pragma warning disable IDE0130

public sealed class StringValueAttribute : ValueHolderAttribute<string>
{
    public StringValueAttribute(string value)
        : base(StringRestorer.Restore(value))
    {
    }
}
