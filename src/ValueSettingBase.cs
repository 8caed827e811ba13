/// <summary>
/// Abstract string setting in which a failed TryReadString reads as null and WriteOptionalString
/// forwards to WriteString.
/// </summary>
public abstract class ValueSettingBase : SettingsBase, ILicenseHost
{
  public virtual string? ReadOptionalString()
  {
    if (!TryReadString(out var value))
      return null;
    return value;
  }

  public virtual void WriteOptionalString(string value) => WriteString(value);

  protected abstract bool TryReadString(out string value);

  protected abstract void WriteString(string value);
}
