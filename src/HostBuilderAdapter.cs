/*
 * Builds an IHost through a wrapped HostBuilder, putting a caller-supplied HostingEnvironment and
 * ConfigurationManager in place of the ones HostBuilder would create. Service, container and
 * property calls go straight to the inner builder. Build then runs HostBuilder's own private build
 * steps through UnsafeAccessor bindings, writing the supplied objects into its private fields
 * between those steps. The environment and configuration are shared by reference, so configuration
 * actions run during Build change the caller's ConfigurationManager. Build may succeed once per
 * adapter.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting.Internal;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;

// ReSharper disable once CheckNamespace
// ReSharper disable CollectionNeverUpdated.Global
#pragma warning disable CA1825

public sealed partial class HostBuilderAdapter(
    HostingEnvironment hostingEnvironment, ConfigurationManager configuration) : IHostBuilder
{
    /// <summary>
    /// Forwarded registrations are kept by the inner builder until Build runs its service-provider
    /// step.
    /// </summary>
    public IHostBuilder ConfigureServices(Action<HostBuilderContext, IServiceCollection> configureDelegate) => _hostBuilder.ConfigureServices(configureDelegate);
    public IHostBuilder UseServiceProviderFactory<TContainerBuilder>(Func<HostBuilderContext, IServiceProviderFactory<TContainerBuilder>> factory) where TContainerBuilder : notnull => _hostBuilder.UseServiceProviderFactory(factory);
    public IHostBuilder ConfigureContainer<TContainerBuilder>(Action<HostBuilderContext, TContainerBuilder> configureDelegate) where TContainerBuilder : notnull => _hostBuilder.ConfigureContainer(configureDelegate);
    /// <summary>
    /// The inner builder owns services and properties, and Build overwrites its environment and
    /// configuration fields.
    /// </summary>
    private readonly HostBuilder _hostBuilder = new();
    private readonly HostingEnvironment _hostingEnvironment = hostingEnvironment;
    private readonly ConfigurationManager _configuration = configuration;
    /// <summary>
    /// Configuration actions replayed during Build, in list order; a null list is treated like an
    /// empty one.
    /// </summary>
    private List<Action<IConfigurationBuilder>>? _deferred;
    private List<Action<HostBuilderContext, IConfigurationBuilder>>? _deferredContext;

    /// <summary>
    /// Each accessor binds by name to a private HostBuilder member and returns a ref for fields, so
    /// assigning through it writes into the builder itself. If the name is absent, the first call
    /// throws MissingFieldException or MissingMethodException.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_hostConfiguration")]
    private static extern ref IConfiguration _hostConfiguration(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_appConfiguration")]
    private static extern ref IConfiguration _appConfiguration(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_hostBuilt")]
    private static extern ref bool _hostBuilt(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_appServices")]
    private static extern ref IServiceProvider _appServices(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_hostBuilderContext")]
    private static extern ref HostBuilderContext _hostBuilderContext(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_hostingEnvironment")]
    private static extern ref HostingEnvironment _builderHostingEnvironment(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_defaultProvider")]
    private static extern ref PhysicalFileProvider _defaultProvider(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "LogHostBuilding")]
    private static extern DiagnosticListener _logHostBuilding(HostBuilder hb, IHostBuilder _);
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "InitializeHostBuilderContext")]
    private static extern void _initializeHostBuilderContext(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "InitializeServiceProvider")]
    private static extern void _initializeServiceProvider(HostBuilder hb);
    [UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ResolveHost")]
    private static extern IHost _resolveHost(HostBuilder hb, IServiceProvider appServices, DiagnosticListener hostBuildingListener);

    public IHost Build()
    {
        // The flag is set before any other work, so a Build that throws partway still blocks later
        // calls through ThrowHelper.ThrowInvalidOperation.
        if (_hostBuilt(_hostBuilder)) ThrowHelper.ThrowInvalidOperation(null);
        _hostBuilt(_hostBuilder) = true;

        // The listener is passed on to ResolveHost and disposed when Build returns or throws.
        using var hostBuildingListener = _logHostBuilding(_hostBuilder, _hostBuilder);

        // Configuration and environment must be written into the builder before
        // InitializeHostBuilderContext runs. CombineHostBuilderContext must follow that call
        // because it reads the context the call stores, and the service provider is built last
        // from the combined state.
        CombineConfiguration();
        CombineHostingEnvironment();
        _initializeHostBuilderContext(_hostBuilder);
        CombineHostBuilderContext();
        _initializeServiceProvider(_hostBuilder);

        // ResolveHost receives the provider that InitializeServiceProvider left in the builder's
        // app-services field.
        return _resolveHost(_hostBuilder, _appServices(_hostBuilder), hostBuildingListener);
    }

    private void CombineHostingEnvironment()
    {
        _builderHostingEnvironment(_hostBuilder) = _hostingEnvironment;
        // The cast throws InvalidCastException when the content-root provider is not a
        // PhysicalFileProvider.
        _defaultProvider(_hostBuilder) = (PhysicalFileProvider)_hostingEnvironment.ContentRootFileProvider;
    }

    private void CombineConfiguration()
    {
        // A null list makes the lifted comparison false, so a null list and an empty list both
        // skip the loop.
        if (_deferred?.Count > 0) {
            foreach (var deferred in _deferred) {
                deferred(_configuration);
            }
        }
        // The shared ConfigurationManager becomes the host configuration after the deferred
        // actions have added to it.
        _hostConfiguration(_hostBuilder) = _configuration;
    }

    private void CombineHostBuilderContext()
    {
        var hostBuilderContext = _hostBuilderContext(_hostBuilder);

        if (_deferredContext?.Count > 0) {
            foreach (var deferred in _deferredContext) {
                // Each action gets the context built by HostBuilder together with the shared
                // configuration.
                deferred(hostBuilderContext, _configuration);
            }
        }

        // The builder's app configuration and the context both point to the one
        // ConfigurationManager, so host and app configuration are the same object.
        _appConfiguration(_hostBuilder) = _configuration;
        hostBuilderContext.Configuration = _configuration;
    }

    /// <summary>
    /// The inner builder's own property bag is exposed, so entries added here are seen by its build
    /// steps.
    /// </summary>
    public IDictionary<object, object> Properties => _hostBuilder.Properties;
}
