/// <summary>
/// Exposes one read-only IsEnabled flag.
/// </summary>
public interface IToggleable3 {
    bool IsEnabled {
        get;
    }

}
