/// <summary>
/// Hands a message to its receiver (registered with <see cref="HostServices.Publish{T0, T1, T2}"/>).
/// </summary>
public delegate void HandlerAction<in T0, in T1>(T0 receiver, T1 message) where T0 : class where T1 : class;
