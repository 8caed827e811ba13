/// <summary>
/// Adds Revalidate, whose default implementation just calls Validate.
/// </summary>
public interface IRefreshable2 : IToggleable, IFlag, IRefreshable, IRefreshStatus, IToggleable2, IBaseToggle, IProvider<object>, IFlagState
{
    void Validate();

    void Revalidate() => Validate();
}
