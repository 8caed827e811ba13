/*
 * Models a manifest bound from JSON: a channel, a version and a list of release entries, with one
 * shared enabled default exposed through IDefaultProvider. Derived properties read the entries to
 * choose between showing the plain name and a rendered changelog summary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

public class Manifest : ModelBase, IDefaultProvider<Manifest>
{
    private static readonly Manifest _return = new Manifest
    {
        IsEnabled = true,
        Channel = Stage5.Unknown
    };

    private Stage5 _info;

    private System.Version _version;

    private List<Release> _releaseNotes;

    [JsonPropertyName("Status")]
    public Stage5 Channel { get => _info;  set => _info = value; }

    [JsonPropertyName("Version")]
    public System.Version Version { get => _version; set => _version = value; }

    [JsonPropertyName("ReleaseNote")]
    public List<Release> Entries { get => _releaseNotes ?? (_releaseNotes = new List<Release>()); set => _releaseNotes = value; }

    public bool HasPendingEntries => Entries.Any(x => !x.IsEmpty);

    public string StatusMessage
    {
        get
        {
            // With no non-empty entries, the name is returned unless the model is hidden, in which
            // case the result is null.
            if (!HasPendingEntries)
            {
                return !IsHidden ? Name : null;
            }
            return ChangelogFormatter.RenderSummary(Entries,
                (SegmentKind)(Channel == Stage5.Unstable ? 3 : 31), int.MaxValue, int.MaxValue, true);
        }
    }

    public bool HasDependencies => Entries.Any(x => x.Added?.Count > 0);

    static Manifest IDefaultProvider<Manifest>.Default => GetInstance();

    public static Manifest GetInstance()
    {
        return _return;
    }

    public override bool IsSupported => Version != null && Channel != Stage5.Unknown;
}
