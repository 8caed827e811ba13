using System.Reflection;

// The rest of DataEntity.PropertyValueMap (src/DataEntity.cs): the look-ups and views its two dictionary faces need.
public abstract partial class DataEntity
{
    protected partial class PropertyValueMap
    {
        public bool ContainsKey(PropertyInfo property) => TryGetValue(property, out object _);

        public bool ContainsKey(string name) => TryGetValue(name, out PropertyInfo _);

        IEnumerable<PropertyInfo> IReadOnlyDictionary<PropertyInfo, object>.Keys => ((IEnumerable<KeyValuePair<PropertyInfo, object>>)this).Select(pair => pair.Key);

        IEnumerable<object> IReadOnlyDictionary<PropertyInfo, object>.Values => ((IEnumerable<KeyValuePair<PropertyInfo, object>>)this).Select(pair => pair.Value);

        IEnumerable<string> IReadOnlyDictionary<string, PropertyInfo>.Keys => ((IEnumerable<KeyValuePair<string, PropertyInfo>>)this).Select(pair => pair.Key);

        IEnumerable<PropertyInfo> IReadOnlyDictionary<string, PropertyInfo>.Values => ((IEnumerable<KeyValuePair<string, PropertyInfo>>)this).Select(pair => pair.Value);
    }
}
