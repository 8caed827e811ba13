public interface Checkable
{
}
