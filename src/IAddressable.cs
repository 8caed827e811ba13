public interface IAddressable
{
}
