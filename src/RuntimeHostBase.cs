public abstract class RuntimeHostBase : NotifyingModel
{
    private static RuntimeHostBase PrivateInternalHandlerProvider;

    protected RuntimeHostBase()
    {
        var scope =
            TraceFactory.CreateScope(Localizer.GetString(""), Localizer.GetString(""), null, null, true, null, null);
        try
        {
            PrivateInternalHandlerProvider =
                this;
        }
        finally
        {
            scope.Dispose();
        }
    }
}
