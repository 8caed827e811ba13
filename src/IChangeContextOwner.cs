/// <summary>Holds the services through which its changes are sent.</summary>
public interface IChangeContextOwner
{
    HostServices Context { get; }
}
