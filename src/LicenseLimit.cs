/// <summary>
/// Holds a three-state per-edition value, plus static helpers that fold boolean feature flags into
/// one nullable TriBool, with one helper per edition slot. Each helper seeds the result from the
/// flag's boolean when nothing has been combined yet, and otherwise merges that boolean in through
/// TriBool.ConfirmOrUnknown. The Pro and Enterprise helpers return the running result unchanged
/// when the flag leaves that slot unset, so unlike the edition indexer they do not fall back to
/// lower tiers. Starting from null makes the first flag the seed.
/// </summary>
public sealed class LicenseLimit
    : LabeledValue<TriBool>
{
  public LicenseLimit
      (ushort id,
       string title,
       string name,
       string description,
       LocalizedValue<TriBool> defaultValue,
       LocalizedValue<TriBool> baseValue,
       LocalizedValue<TriBool>? proValue = default,
       LocalizedValue<TriBool>? enterpriseValue = default,
       ProcessingOptions options = default)
    : base(id, title, name, description, defaultValue, baseValue, proValue, enterpriseValue, options)
  {
  }

  internal static string DescriptionOf(FeatureFlag flag) => flag.Description6;

  internal static TriBool? CombineDefault(TriBool? combined, FeatureFlag flag)
    => combined.HasValue
         ? TriBool.ConfirmOrUnknown(combined.Value, flag.DefaultValue.Value)
         : TriBool.FromBool(flag.DefaultValue.Value);

  internal static TriBool? CombineBase(TriBool? combined, FeatureFlag flag)
    => combined.HasValue
         ? TriBool.ConfirmOrUnknown(combined.Value, flag.BaseValue.Value)
         : TriBool.FromBool(flag.BaseValue.Value);

  internal static TriBool? CombinePro(TriBool? combined, FeatureFlag flag)
  {
    if (!flag.ProValue.HasValue)
      return combined;
    return combined.HasValue
             ? TriBool.ConfirmOrUnknown(combined.Value, flag.ProValue.Value.Value)
             : TriBool.FromBool(flag.ProValue.Value.Value);
  }

  internal static TriBool? CombineEnterprise(TriBool? combined, FeatureFlag flag)
  {
    if (!flag.EnterpriseValue.HasValue)
      return combined;
    return combined.HasValue
             ? TriBool.ConfirmOrUnknown(combined.Value, flag.EnterpriseValue.Value.Value)
             : TriBool.FromBool(flag.EnterpriseValue.Value.Value);
  }
}
