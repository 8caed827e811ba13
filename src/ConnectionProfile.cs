/// <summary>The edition feature table: each feature or limit with its value per edition. The unlicensed (default) row gets the least.</summary>
public sealed class ConnectionProfile : ProductBase
{
    private static ConnectionProfile profileTable;

    public static ConnectionProfile ProfileTable => profileTable ??= new ConnectionProfile();

    public FeatureFlag ZoomLevels { get; } = new FeatureFlag(1, "", "", "", LocalizedValue<bool>.Of(false), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true));

    public FeatureFlag ScreenPicking { get; } = new FeatureFlag(2, "", "", "", LocalizedValue<bool>.Of(false), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true));

    public LabeledValue<int> PresetCount { get; } = new LabeledValue<int>(3, "", "", "", LocalizedValue<int>.Of(1), LocalizedValue<int>.Of(0), LocalizedValue<int>.Of(0), LocalizedValue<int>.Of(0), ProcessingOptions.Numeric, Tier2.Number);

    /// <summary>The colour models of each edition: the unlicensed state only the first (Rgb).</summary>
    public ModelCatalog AlgorithmCatalog { get; } = new ModelCatalog(5, "", "", "", LocalizedValue<Capabilities>.Of(Capabilities.Bit1), LocalizedValue<Capabilities>.Of(Capabilities.All), LocalizedValue<Capabilities>.Of(Capabilities.All), LocalizedValue<Capabilities>.Of(Capabilities.All));

    /// <summary>The feature asked for when a colour model or format outside the edition is chosen.</summary>
    public FeatureFlag cmm { get; } = new FeatureFlag(6, "", "", "", LocalizedValue<bool>.Of(false), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true), LocalizedValue<bool>.Of(true));

    public LabeledValue<int> cmo { get; } = new LabeledValue<int>(4, "", "", "", LocalizedValue<int>.Of(1), LocalizedValue<int>.Of(0), LocalizedValue<int>.Of(0), LocalizedValue<int>.Of(0), ProcessingOptions.Numeric, Tier2.Number);
}
