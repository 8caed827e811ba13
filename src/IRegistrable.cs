/// <summary>A component told when it is constructed and when it is registered.</summary>
public interface IRegistrable
{
    void OnConstructed();

    void OnRegister();
}
