/// <summary>
/// A ConfiguredValue over ConfigSource holding a given value and an optional section, adding
/// nothing further.
/// </summary>
public class ValueHolder<T>( ConfigSource config, T value, object? section = null ) : ConfiguredValue<ConfigSource, T>( config, value, section );
