// Interfaces SessionTimer declares; nothing calls through them.
public interface IServiceHost
{
}

public interface IEventSource
{
}

public interface IDispatcher
{
}

public interface IDecimal
{
}

public interface IConfigurable
{
}
