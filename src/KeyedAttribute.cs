/*
 * Abstract base adding a Key; the constructor assigns through the init accessor, so
 * StringRestorer.Restore applies there too.
 */
#pragma warning disable IDE0130

public abstract class KeyedAttribute : DescriptorAttribute, IIndexed<string>
{
    private readonly string key = "";

    protected KeyedAttribute(string key = "")
    {
        Key = key;
    }

    public string Key
    {
        get => key;
        init => key = StringRestorer.Restore(value);
    }
}
