public partial interface IObserverSink<in T> : ITargetHolder
{
}
