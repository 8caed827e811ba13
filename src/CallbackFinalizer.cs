using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

/// <summary>
/// Invokes an action with a weakly referenced state on every finalization,
/// until the state has been collected.
/// </summary>
public sealed class CallbackFinalizer : CriticalFinalizerObject
{
	private CallbackFinalizer(Action<object> action, object state)
	{
		_action = action;
		_state = GCHandle.Alloc(state, GCHandleType.Weak);
	}

	private readonly Action<object> _action;
	private GCHandle _state;

	public static void Register(Action<object> actionWithoutState, object state)
	{
		_ = new CallbackFinalizer(actionWithoutState, state);
	}

	/// <summary>
	/// run in FinalizerThread.
	/// </summary>
	~CallbackFinalizer()
	{
		var state = _state.Target;

		if (state is not null)
		{
			try
			{
				_action(state);
			}
			catch
			{
			}
			GC.ReRegisterForFinalize(this);
		}
		else
		{
			_state.Free();
		}
	}
}
