/// <summary>
/// Each construction stores the new instance in a static field, replacing any earlier one, inside a
/// log scope that the finally block disposes.
/// </summary>
public abstract class RuntimeHostBase : NotifyingModel
{
    private static RuntimeHostBase PrivateInternalHandlerProvider;

    protected RuntimeHostBase()
    {
        var scope =
            AppLogger.EnterLogScope(Localizer.GetString(""), Localizer.GetString(""), null, null, true, null, null);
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
