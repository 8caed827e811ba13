using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Provides a multi-form message context, where the message loop exits once all of its forms have been closed.
/// </summary>
internal sealed class FormsExitContext : ApplicationContext
{
    private int _remainingForms;

    public FormsExitContext(Form[] forms)
    {
        _remainingForms = forms.Length;
        foreach (Form form in forms)
        {
            form.FormClosed += (sender, e) =>
            {
                // Last remaining form closed, exit message loop
                if (Interlocked.Decrement(ref _remainingForms) == 0)
                    ExitThread();
            };
            form.Show();
        }
    }
}
