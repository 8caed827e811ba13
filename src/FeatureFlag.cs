/// <summary>
/// Specializes the per-edition value to booleans, and it always reports the Boolean kind. One
/// shared instance serves as both Empty() and the static default; in it every edition is off except
/// Enterprise, which is left unset. IsVisible2 is false only when the default, Base, and any set
/// Pro and Enterprise values all equal an unlabelled false. A true value, or a false that carries
/// text, makes the flag visible.
/// </summary>
public class FeatureFlag
    : EditionValue<bool>, IDefaultProvider<FeatureFlag>
{
  private static readonly FeatureFlag empty =
    new FeatureFlag(0,
                    null!,
                    "",
                    "",
                    LocalizedValue<bool>.Of(false),
                    LocalizedValue<bool>.Of(false),
                    LocalizedValue<bool>.Of(false),
                    default,
                    default);

  public static FeatureFlag Empty() => empty;

  static FeatureFlag IDefaultProvider<FeatureFlag>.Default => empty;

  public FeatureFlag
      (ushort id,
       string title,
       string name,
       string description,
       LocalizedValue<bool> defaultValue,
       LocalizedValue<bool> baseValue,
       LocalizedValue<bool>? proValue = default,
       LocalizedValue<bool>? enterpriseValue = default,
       ProcessingOptions options = default)
    : base(id, title, name, description, defaultValue, baseValue, proValue, enterpriseValue, options, Tier2.Boolean)
  {
  }

  public sealed override bool IsVisible2
  {
    get
    {
      var off = LocalizedValue<bool>.Of(false);
      return !(LocalizedValue<bool>.AreEqual(DefaultValue, off)
               && LocalizedValue<bool>.AreEqual(BaseValue, off)
               && (!ProValue.HasValue || LocalizedValue<bool>.AreEqual(ProValue.Value, off))
               && (!EnterpriseValue.HasValue || LocalizedValue<bool>.AreEqual(EnterpriseValue.Value, off)));
    }
  }
}
