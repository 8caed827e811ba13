/*
 * Shows the individual flags of a Capabilities mask as combo-box choices, each turned into the
 * Stage2 value with the same ordinal. The mask comes from SelectedFlags when set, otherwise from
 * DefaultFlagsFactory, otherwise from the full constant mask.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

public sealed partial class FlagChoiceList : EnumComboBox<Stage2>
{
    private const Capabilities AllCapabilities = (Capabilities)0x1FFFF;

    private Capabilities? _selectedFlags;

    public static Func<Capabilities> DefaultFlagsFactory;

    public FlagChoiceList() : base(default(Stage2), null, null)
    {
    }

    protected override Stage2[] GetEnumValues()
    {
        Capabilities flags;
        if (SelectedFlags.HasValue)
        {
            flags = SelectedFlags.Value;
        }
        else
        {
            // Copying the static into a local means the null check and the call use the same
            // delegate.
            Func<Capabilities> factory = DefaultFlagsFactory;
            flags = factory == null ? AllCapabilities : factory();
        }

        // Each flag returned by SplitFlags becomes one Stage2 entry, matched by ordinal.
        return EnumHelpers.SplitFlags<Capabilities>(flags)
            .Select(item => (Stage2)item.Ordinal)
            .ToArray();
    }

    [JsonPropertyName("")]
    public Capabilities? SelectedFlags
    {
        get
        {
            return _selectedFlags;
        }
        set
        {
            // Equal values, including both null, return early so Refresh is skipped.
            if (_selectedFlags == value)
            {
                return;
            }

            _selectedFlags = value;
            Refresh(true);
        }
    }
}
