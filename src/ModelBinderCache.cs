using System;
using System.CommandLine.Binding;

// Binds the parsed options into an existing object of the given type (by member name).
public class ModelBinderCache : ModelBinder
{
    public ModelBinderCache(Type modelType) : base(modelType)
    {
    }

    public void BindToInstance(object instance, BindingContext context) => UpdateInstance(instance, context);
}
