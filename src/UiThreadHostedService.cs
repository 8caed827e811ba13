/*
 * Hosted service that starts the application's UI thread at most once. StartAsync obtains a client
 * from the host and calls its StartUIThread, and StopAsync asks that client to stop through
 * NotifyStopping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Hosting;

public sealed partial class UiThreadHostedService : IHostedService {
	private readonly AppHost2 host;
	private bool iCanceled;
	private bool enabled;
	private ApplicationContextBase? client;

	/// <param name="host">主应用程序</param>
	public UiThreadHostedService (AppHost2 host) {
		enabled = true;
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			this.host = host;
		} finally {
			scope.Dispose ();
		}
	}

	/// <summary>启动主机</summary>
	/// <param name="cancellationToken">取消</param>
	/// <exception cref="InvalidOperationException">此方法已被调用。</exception>
	public Task StartAsync (CancellationToken cancellationToken) {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			if (client != null)
				// 重复! 这个方法只能调用一次
				throw new InvalidOperationException ();

			// Nothing starts if StopAsync already ran, the static StopRequested is set, the token
			// is canceled or EnsureHost yields null, and in that case the UiThreadHosting option
			// is cleared. The conditions short-circuit, so EnsureHost is called only when the
			// others pass.
			if (iCanceled || StopRequested || cancellationToken.IsCancellationRequested || (client = host.EnsureHost ()) is null) {
				host.Flags2 &= ~Options.UiThreadHosting;
				return Task.CompletedTask;
			}

			enabled = true;

			// 启动一个额外的用户界面线程
			client.StartUIThread (this, cancellationToken);
			return Task.CompletedTask;
		} finally {
			scope.Dispose ();
		}
	}

	/// <summary>在主机启动本服务之前请求停止</summary>
	public static bool StopRequested { get; set; }

	/// <summary>停止用户界面线程</summary>
	/// <param name="cancellationToken">取消</param>
	public Task StopAsync (CancellationToken cancellationToken) {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			// Recorded first so that a StartAsync arriving after a stop starts nothing. Clearing
			// enabled below makes NotifyStopping run only once.
			iCanceled = true;
			if (client is null || !enabled) return Task.CompletedTask;

			enabled = false;
			client.NotifyStopping ();
			return Task.CompletedTask;
		} finally {
			scope.Dispose ();
		}
	}
}
