/// <summary>Ordinal string-keyed dictionary which creates a new instance for a missing key.</summary>
public class OrdinalInstanceDictionary<T0>() : OrdinalDictionary<T0>(static _ => new T0())
    where T0 : class, new();
