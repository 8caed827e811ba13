public abstract class RuntimeHostBase : NotifyingModel
{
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
