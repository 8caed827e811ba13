/// <summary>Case-insensitive string-keyed dictionary which creates a new instance for a missing key.</summary>
public class IgnoreCaseInstanceDictionary<T0>() : IgnoreCaseDictionary<T0>(static _ => new T0())
    where T0 : class, new();
