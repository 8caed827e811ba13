/// <summary>
/// The colour models (<see cref="Stage2"/>) an edition may use: a set of <see cref="Capabilities"/> bits, bit n for model n.
/// </summary>
public sealed class ModelCatalog : EditionValue<Capabilities>
{
    public ModelCatalog(ushort id, string title, string name, string description, LocalizedValue<Capabilities> defaultValue,
        LocalizedValue<Capabilities> baseValue, LocalizedValue<Capabilities>? proValue = default, LocalizedValue<Capabilities>? enterpriseValue = default)
        : base(id, title, name, description, defaultValue, baseValue, proValue, enterpriseValue, default, Tier2.Number)
    {
    }

    /// <summary>The models of the current edition.</summary>
    public Capabilities cmv => this.ResolveValue();

    public bool IsSupported(Stage2 model) => (cmv & (Capabilities)(1 << (int)model)) != 0;
}
