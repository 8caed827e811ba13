/*
 * Runs the command stage of a hosted app. When hosted services are registered, invocation skips
 * the command handler and preparation runs the host instead. Preparation either starts the host,
 * blocks until its application lifetime signals stopping and then stops it, or disposes the host
 * and shuts down straight away. The State flags and the static host are shared with the main class
 * file.
 */
using System;
using System.CommandLine;
using System.CommandLine.Parsing;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

public abstract partial class HostedCommandApp {
	protected override Task<int> InvokeAsync(ParseResult parseResult, IConsole console, CancellationToken cancellationToken) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try
		{
			// With hosted services present the command handler is never invoked; the call
			// completes at once with exit code 0.
			if(HasHostedServices)
				return TaskHelpers.FromResult(0);

			return base.InvokeAsync(parseResult, console, cancellationToken);
		}
		finally {
			scope.Exit();
		}
	}

	protected sealed override async Task PrepareAsync(StepResult Parameters) {
		using CounterScope scope = CreateCounterScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		if(!HasHostedServices && EffectiveLevel.GetValueOrDefault() == Tier.Auto)
			EffectiveLevel = DefaultLevel;

		// The non-short-circuit & always calls ShouldStartHost, so an override runs even without
		// hosted services; the host starts only when both sides are true.
		bool startHost = ShouldStartHost(Parameters) & HasHostedServices;

		if(!startHost && EffectiveLevel.GetValueOrDefault() == Tier.Auto)
			EffectiveLevel = DefaultLevel;

		if(startHost) {
			State |= global::Options.Starting;
			OnHostStarting(host);

			try {
				await host.StartAsync(default).ConfigureAwait(true);
			}
			catch (OperationCanceledException) {
			}

			// Blocks until ApplicationStopping fires; only then is the host stopped and Started
			// cleared.
			WaitForAppToEnd();

			await host.StopAsync(default).ConfigureAwait(true);
			State &= ~global::Options.Started;
		}
		else {
			// Without a host run: notify stopping, dispose any host, then shut down.
			OnStopping(null);
			host?.Dispose();
			Shutdown();
		}
	}
}
