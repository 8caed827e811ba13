// The options of the window host, made from the host builder's options (version B's ApplicationBase2.ConfigureOptions).
public class WindowOptions : ContextWrapper
{
    public WindowOptions(ContextWrapper hostBuilder) : base(hostBuilder)
    {
    }
}
