public partial interface IContextHolder
{
    /// <summary>
    /// A default interface method that returns the implementer's Settings as the holder.
    /// </summary>
    public AppSettings GetHolder()
        => this.Settings;
}
