/// <summary>The product edition (plan) a feature or limit is resolved against.</summary>
public enum Stage4 : byte
{
    None = 0,
    Default = 1,
    Base = 2,
    Pro = 3,
    Professional = Pro,
    Enterprise = 4,
    Alternate = 5,
}
