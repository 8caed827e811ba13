/// <summary>A product code's origin (category and edition) with its version.</summary>
public struct Reference
{
    public Reference(ComponentAddress origin, MajorMinor revision)
    {
        Origin = origin;
        Revision = revision;
    }

    public Reference(ResultCode3 category, Stage4 variant, MajorMinor revision) : this(new ComponentAddress(category, variant), revision)
    {
    }

    public static readonly Reference Empty;

    public ComponentAddress Origin { get; set; }

    public MajorMinor Revision { get; set; }

    public ResultCode3 HostName => Origin.Category;

    public Stage4 PortNumber => Origin.Slot;
}
