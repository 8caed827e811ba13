using System.Runtime.CompilerServices;

public static class ControlStateHelper
{
    public static RefPair2<LoadState> SetActiveFlag<T0>(T0 cItemMain, bool? suppressDiff = null)
        where T0 : class, IControlState =>
        CoreHelpers.CreateRefPair(cItemMain.UiControlState | LoadState.Active, ref cItemMain.UiControlState,
            suppressDiff.HasValue
                ? suppressDiff.GetValueOrDefault()
                    ? (cItemMain.UiControlState | LoadState.Active)
                    : (cItemMain.UiControlState & ~LoadState.Active)
                : cItemMain.UiControlState);

    public static bool IsActiveFlagSet<T0>(T0 cItem) where T0 : class, IControlState =>
        (cItem.UiControlState & LoadState.Active) == LoadState.Active;

    public static void RaiseUnlessSuppressed<T0, T1>(T0 control, EventHandler<T1>? invokeUncontrolled, T1 args)
        where T0 : class, IControlState
    {
        if ((control.UiControlState & LoadState.Active) == LoadState.Active)
            return;
        invokeUncontrolled?.Invoke(control, args);
    }

    public static RefPair2<LoadState> SetStateFlags<T0>(T0 control, LoadState flags, bool? suppressDiff = null)
        where T0 : class, IControlState =>
        CoreHelpers.CreateRefPair(control.UiControlState | flags, ref control.UiControlState,
            suppressDiff.HasValue
                ? suppressDiff.GetValueOrDefault() ? control.UiControlState | flags : control.UiControlState & ~flags
                : control.UiControlState);

    public static bool HasStateFlags<T0>(T0 control, LoadState flags) where T0 : class, IControlState =>
        (control.UiControlState & flags) == flags;

    public sealed class ControlStateStub<T0> where T0 : class, IControlState
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RefPair2<LoadState> ReadState(bool? suppressDiff = null) =>
            throw new NotSupportedException($"{nameof(IControlState.UiControlState)} of {typeof(T0)} is not accessible");

        public bool IsSuppressed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => throw new NotSupportedException($"{nameof(IControlState.UiControlState)} of {typeof(T0)} is not accessible");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseEvent<TArgs>(EventHandler<TArgs> handler, TArgs args)
        {
            throw new NotSupportedException($"{nameof(IControlState.UiControlState)} of {typeof(T0)} is not accessible");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RefPair2<LoadState> UpdateState(LoadState state, bool? suppressDiff = null) =>
            throw new NotSupportedException($"{nameof(IControlState.UiControlState)} of {typeof(T0)} is not accessible");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasState(LoadState state) =>
            throw new NotSupportedException($"{nameof(IControlState.UiControlState)} of {typeof(T0)} is not accessible");

        public static class StateNoOp
        {
            public static void NoOp(T0 control)
            {
            }
        }
    }
}
