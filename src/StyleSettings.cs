/// <summary>
/// Configuration section whose constructor defaults Fill to azi.Solid and Start to wz.Center.
/// </summary>
public class StyleSettings : ConfigSection
{
    public StyleSettings()
    {
        Fill = azi.Solid;
        Start = wz.Center;
    }
}
