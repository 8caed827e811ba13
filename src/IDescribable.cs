public interface IDescribable
{
}
