using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// The configuration steps are kept and run on the given configuration when the host is built (CombineConfiguration,
// CombineHostBuilderContext).
public sealed partial class HostBuilderAdapter
{
    public IHostBuilder ConfigureHostConfiguration(Action<IConfigurationBuilder> configureDelegate)
    {
        (_deferred ??= new List<Action<IConfigurationBuilder>>()).Add(configureDelegate);
        return this;
    }

    public IHostBuilder ConfigureAppConfiguration(Action<HostBuilderContext, IConfigurationBuilder> configureDelegate)
    {
        (_deferredContext ??= new List<Action<HostBuilderContext, IConfigurationBuilder>>()).Add(configureDelegate);
        return this;
    }

    public IHostBuilder UseServiceProviderFactory<TContainerBuilder>(IServiceProviderFactory<TContainerBuilder> factory) where TContainerBuilder : notnull
        => _hostBuilder.UseServiceProviderFactory(factory);
}
