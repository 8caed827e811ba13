/*
 * Runs an AppHost2 context on a dedicated worker thread and routes work to it. StartUIThread
 * creates three gates and the thread, then blocks until the thread signals ready after
 * Context.TryExecute. The thread then waits for Resume, which NotifyStarted sends, before running
 * Context.ExecuteStartup with IsPaused set. While IsPaused is true, Invoke, ExecuteAction and
 * ScheduleAsync hand work to the abstract UI-thread methods; otherwise they run it directly or on
 * the thread pool.
 */
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

public abstract partial class ThreadBoundComponent<T0> : ApplicationContextBase, IAsyncInvoker, IBaseAsync, IActionScheduler, ISynchronizeInvoke
	where T0 : AppHost2
{
	private Thread? thread;
	private int threadId;
	private CancellationToken stopToken;
	private ManualResetEventSlim? resumeGate;
	private ManualResetEventSlim? completedGate;
	private ManualResetEventSlim? readyGate;

	[JsonPropertyName ("")]
	public T0 Context { get; init; }

	public bool IsPaused {
		get;

		// Also mirrors the state onto the context by setting ExitCode and the UI-thread options in
		// Flags2. Clearing removes only UiThreadActive and leaves UiThreadHosting as it was.
		protected set {
			field = value;
			Context.ExitCode = value ? Tier.Active : AppLogger.DefaultLevel;

			if (value) Context.Flags2 = EnumHelpers.SetMasked<Options> (Context.Flags2, Options.UiThreadHosting | Options.UiThreadActive, Options.UiThreadActive);
			else Context.Flags2 &= ~Options.UiThreadActive;
		}
	}

	public bool InvokeRequired => (thread != null) && (Environment.CurrentManagedThreadId != threadId);

	/// <summary>
	/// Goes to RunOnUiThread while IsPaused; otherwise the action runs inline on the calling
	/// thread.
	/// </summary>
	public void Invoke (Action action, HexDigit? timeout = default, CancellationToken cancellation = default) {
		if (IsPaused) {
			HeadlessInvoke (action, timeout, cancellation);
			return;
		}

		action ();
	}

	public void ExecuteAction (Action action, HexDigit? timeout = default) {
		if (IsPaused) {
			HeadlessBegin (action, timeout);
			return;
		}

		action ();
	}

	public Task ScheduleAsync (Action action, HexDigit? timeout = default, CancellationToken cancellation = default) {
		// Outside IsPaused, the action goes to the thread pool rather than running inline as it
		// does in Invoke.
		if (!IsPaused) return Task.Run (action, cancellation);
		return HeadlessTaskBegin (action, timeout, cancellation);
	}

	public Thread? WorkerThread => thread;
	public UiThreadHostedService HostService { get; private set; }

	private void WaitUntilReady () {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			readyGate!.Wait ();
		} finally {
			scope.Dispose ();
		}
	}

	private void SignalReady () {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			readyGate!.Set ();
		} finally {
			scope.Dispose ();
		}
	}

	private void WaitForResume () {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			Context.StateFlags |= HostFlags.Suspended;
			resumeGate!.Wait ();
			Context.StateFlags &= ~HostFlags.Suspended;
		} finally {
			scope.Dispose ();
		}
	}

	public void Resume () {
		RefCursor scope = AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null);
		try {
			resumeGate!.Set ();
		} finally {
			scope.Dispose ();
		}
	}

	public void WaitForCompletion () {
		// Waiting on the worker thread itself would never return, because completedGate is set by
		// that thread.
		if (Environment.CurrentManagedThreadId == threadId) throw new InvalidOperationException ();
		completedGate!.Wait ();
	}

	private void RunThread () {
		// Checked between phases. Cancellation of the token given to StartUIThread, or a
		// ShutdownRequested flag on the context, ends the thread early.
		bool Stopping () => stopToken.IsCancellationRequested || (Context.Flags2 & Options.ShutdownRequested) != 0;

		threadId = thread!.ManagedThreadId;
		if (Stopping ()) return;

		Context.StateFlags |= HostFlags.ThreadRunning;
		OnThreadStarting ();

		AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null).Dispose ();
		Context.TryExecute (stopToken);
		AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null).Dispose ();

		// Unblocks StartUIThread, so the caller continues while this thread waits for Resume.
		SignalReady ();
		if (Stopping ()) {
			Context.OnInitializing ();
			return;
		}

		// resumeGate is manual-reset, so a Resume sent before this point is not lost and the wait
		// returns at once.
		WaitForResume ();
		if (Stopping ()) {
			Context.OnInitializing ();
			return;
		}

		// Work submitted through Invoke and the other dispatch methods is routed to the UI-thread
		// methods only while ExecuteStartup runs.
		IsPaused = true;
		AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null).Dispose ();
		Context.ExecuteStartup (stopToken);
		AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null).Dispose ();
		Context.OnStopped ();
		IsPaused = false;

		Context.StateFlags &= ~HostFlags.ThreadRunning;
		completedGate!.Set ();
		AppLogger.EnterLogScope (Decoder2.Decode (""), Decoder2.Decode (""), null, null, true, null, null).Dispose ();
	}

	protected ThreadBoundComponent (T0 context) => Context = context;

	public override void StartUIThread (UiThreadHostedService service, CancellationToken cancellationToken) {
		// A component can start its thread only once.
		if (thread != null) throw new InvalidOperationException ();

		HostService = service;
		stopToken = cancellationToken;
		resumeGate = new ManualResetEventSlim (false);
		completedGate = new ManualResetEventSlim (false);
		readyGate = new ManualResetEventSlim (false);
		Setup ();

		thread = new Thread (() => {
			try {
				RunThread ();
			} finally {
				IsRunning = false;
				readyGate.Set ();
				completedGate.Set ();
			}
		});
		PrepareThread (thread);
		IsRunning = true;
		thread.Start ();
		// Blocks the starting caller until the thread reaches SignalReady or exits.
		WaitUntilReady ();
	}

	public override void NotifyStarted () => Resume ();

	public override void NotifyStopping () {
		if (!IsRunning) return;
		// While ExecuteStartup runs, the shutdown request is posted to the UI thread; otherwise
		// Resume releases a thread waiting in WaitForResume.
		if (IsPaused) ExecuteAction (Context.RequestShutdown);
		else Resume ();
		// Skipped on the worker thread, where WaitForCompletion would throw.
		if (Environment.CurrentManagedThreadId != threadId) WaitForCompletion ();
	}

	protected virtual void PrepareThread (Thread thread) { }

	protected virtual void OnThreadStarting () { }

	protected abstract void Setup ();

	protected abstract void RunOnUiThread (Action callback, HexDigit? timeout = default, CancellationToken cancellationToken = default);

	protected abstract Task RunOnUiThreadAsync (Action operation, HexDigit? timeout = default, CancellationToken cancellationToken = default);

	protected abstract void PostOnUiThread (Action operation, HexDigit? timeout = default);

	private void HeadlessInvoke (Action action, HexDigit? timeout, CancellationToken cancellation) => RunOnUiThread (action, timeout, cancellation);

	private void HeadlessBegin (Action action, HexDigit? timeout) => PostOnUiThread (action, timeout);

	private Task HeadlessTaskBegin (Action action, HexDigit? timeout, CancellationToken cancellation) => RunOnUiThreadAsync (action, timeout, cancellation);

	protected sealed override bool TryDispose (bool disposing) {
		resumeGate?.Dispose ();
		completedGate?.Dispose ();
		readyGate?.Dispose ();
		return true;
	}
}
