public interface IDescribed2
{
}
