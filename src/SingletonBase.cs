public abstract class SingletonBase : InitializableBase
{
    private static SingletonBase _instance;

    public static SingletonBase Instance => _instance;

    protected SingletonBase() : base(null, true)
    {
        _instance = this;
    }

    protected sealed override void OnInitialize()
    {
    }
}

public class SingletonHost2<T> : SingletonBase where T : NamedItem
{
}
