using System.CommandLine.Invocation;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// Builds the generic host for the invocation: the invocation's services, the service that runs a command's runner
// (CommandHostService), the plugins' and the subclasses' services, then the lifetime hooks (PrepareHost).
public abstract partial class HostedCommandApp
{
	private void ConfigureHost(InvocationContext context, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			IHostBuilder builder = CreateHostBuilder();
			builder.ConfigureServices((hostContext, hostServices) => {
				foreach(ServiceDescriptor descriptor in services ?? Enumerable.Empty<ServiceDescriptor>())
					hostServices.Add(descriptor);
				hostServices.AddHostedService<CommandHostService>();
				OnHostServicesConfiguring(hostContext, hostServices);
				ConfigureAppConfiguration(hostContext, hostServices);
				ConfigureServices(hostContext, hostServices);
				OnServicesRegistered(hostContext, hostServices);
				OnHostServicesConfigured(hostContext, hostServices);
				HostedServiceCount = hostServices.Count(descriptor => descriptor.ServiceType == typeof(IHostedService));
			});
			disposableHost = host = builder.Build();
			serviceProvider = host.Services;
			PrepareHost(context);
		}
		finally {
			scope.Exit();
		}
	}
}
