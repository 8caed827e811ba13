public interface IStatusProvider
{
    bool IsReady();
}
