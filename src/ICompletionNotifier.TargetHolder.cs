public partial interface ICompletionNotifier : ITargetHolder
{
}
