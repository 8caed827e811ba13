/// <summary>
/// Marks a type whose instances can be told apart by reference or by address; no member of it is called.
/// </summary>
public interface IAddressable
{
}
