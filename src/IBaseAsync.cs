using System;
using System.ComponentModel;
using System.Threading.Tasks;

/// <summary>
/// Ends an invocation begun through <see cref="ISynchronizeInvoke.BeginInvoke"/> of an <see cref="IAsyncInvoker"/>.
/// </summary>
public interface IBaseAsync : ISynchronizeInvoke
{
    object? ISynchronizeInvoke.EndInvoke(IAsyncResult result) => ((Task<object?>)result).GetAwaiter().GetResult();
}
