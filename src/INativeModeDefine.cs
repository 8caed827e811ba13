/// <summary>A pixel layout of a <see cref="LockedBitmap{TMode, TCast}"/> with channels of type TCast.</summary>
public interface INativeModeDefine<TMode, TCast>
{
}

public interface INativeModeCast<TCast>
{
}
