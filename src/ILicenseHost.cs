/// <summary>Marks a type that takes part in the licence checks.</summary>
public interface ILicenseHost
{
}
