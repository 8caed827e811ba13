/// <summary>
/// The user's settings for copying a colour as text, kept in the user settings of the program
/// (<see cref="AppSettings5.User"/>) and handed on to <see cref="FormatConstants"/>, which the colour formats read.
/// </summary>
public sealed class FormatSettings
{
    private string separator = ",";
    private string assignment = "=";
    private string spacing = " ";
    private bool useQuotes;
    private int decimalPlaces = 2;
    private int refreshInterval = 70;

    public FormatSettings()
    {
        if (Store is { } s)
        {
            s.StringValues.TryGetValue(nameof(Separator), out separator);
            s.StringValues.TryGetValue(nameof(Assignment), out assignment);
            s.StringValues.TryGetValue(nameof(Spacing), out spacing);
            s.FlagValues.TryGetValue(nameof(UseQuotes), out useQuotes);
            if (!s.IntValues.TryGetValue(nameof(DecimalPlaces), out decimalPlaces)) decimalPlaces = 2;
            if (!s.IntValues.TryGetValue(nameof(RefreshInterval), out refreshInterval)) refreshInterval = 70;
            separator ??= ",";
            assignment ??= "=";
            spacing ??= " ";
        }
        Apply();
    }

    private static UserSettings Store => AppSettings5.Instance?.User;

    public string Separator { get => separator; set { separator = value ?? ""; Apply(); } }

    public string Assignment { get => assignment; set { assignment = value ?? ""; Apply(); } }

    public string Spacing { get => spacing; set { spacing = value ?? ""; Apply(); } }

    public bool UseQuotes { get => useQuotes; set { useQuotes = value; Apply(); } }

    public int DecimalPlaces { get => decimalPlaces; set { decimalPlaces = value; Apply(); } }

    public int RefreshInterval { get => refreshInterval; set => refreshInterval = value; }

    /// <summary>Puts the values into the user settings and writes those.</summary>
    public void Save()
    {
        if (Store is not { } s) return;
        Put(s.StringValues, nameof(Separator), separator);
        Put(s.StringValues, nameof(Assignment), assignment);
        Put(s.StringValues, nameof(Spacing), spacing);
        Put(s.FlagValues, nameof(UseQuotes), useQuotes);
        Put(s.IntValues, nameof(DecimalPlaces), decimalPlaces);
        Put(s.IntValues, nameof(RefreshInterval), refreshInterval);
        s.HasStoredData();
    }

    private static void Put<T>(System.Collections.Generic.Dictionary<string, T> values, string key, T value) => values[key] = value;

    /// <summary>Hands the values on to the colour formats (rebuilt by <see cref="ColorFormat.ReloadFormats"/>).</summary>
    private void Apply()
    {
        global::FormatConstants.Separator = separator + spacing;
        global::FormatConstants.Suffix = spacing + assignment + spacing;
        global::FormatConstants.OptionsEnabled = useQuotes;
        global::FormatConstants.DefaultDecimals = decimalPlaces;
    }
}
