using System.Collections.Generic;
using System.Linq;

// The product catalogue: the package, and one entry per edition (Stage4) that the sessions and dialogs read.
public abstract partial class BuildInfo
{
    private PackageSpec spec;
    private SortedDictionary<Stage4, LicenseState> entries;

    protected abstract IEnumerable<LicenseState> CreateEntries();

    public IReadOnlyDictionary<Stage4, LicenseState> ResultsByKey => entries ??= new SortedDictionary<Stage4, LicenseState>(CreateEntries().ToDictionary(e => e.Kind));

    public IReadOnlyDictionary<Stage4, LicenseState> Stages => ResultsByKey;

    public string FirstEntryLabel => ResultsByKey.Values.First().Label;

    /// <summary>The highest edition on offer: enabled and of the base level.</summary>
    public LicenseState LastResult => ResultsByKey.Values.LastOrDefault(e => e.Enabled && e.IsBaseLevel);

    public Stage4 MaxKey => LastResult?.Key ?? Stage4.None;

    /// <summary>Only the default edition is on offer: there is nothing to upgrade to.</summary>
    public bool IsDefault => MaxKey <= Stage4.Default;

    /// <summary>Some editions are kept off the offer (disabled entries).</summary>
    public bool IsHidden => ResultsByKey.Values.Any(e => !e.Enabled);

    /// <summary>This build is a 32-bit one.</summary>
    public bool IsEnabled => !System.Environment.Is64BitProcess;

    public string PackageName => Spec.PackageName;

    public string FooterText => Spec.Notice;

    public bool HasBuild => Build > 0;

    public int Build => Spec.Years.Second;
}
