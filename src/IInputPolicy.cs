/// <summary>
/// Extends ICommandLifecycle with a read-only switch for accepting null input.
/// </summary>
public interface IInputPolicy : ICommandLifecycle {
    bool AllowNullInput {
        get;
    }

}
