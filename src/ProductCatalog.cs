using System;
using System.Collections.Generic;
using System.Linq;

// The program's catalogue: an entry per edition. No licence is the free plan; the default and alternate editions
// are the licence states the code keeps for them; the others are named after their edition.
public sealed class ProductCatalog : BuildInfo
{
    protected override IEnumerable<LicenseState> CreateEntries() =>
        Enum.GetValues<Stage4>().Select(kind => kind switch
        {
            Stage4.None => new LicenseState(kind, LicenseState.PlanFree),
            Stage4.Default => LicenseState.Blank,
            Stage4.Alternate => LicenseState.Alternate,
            _ => new LicenseState(kind, kind.ToString()),
        });
}
