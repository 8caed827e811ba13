using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

// The fields of the scopes of src/OtherDisposable.cs, and the suspending half of ControlSuspendScope.

public ref partial struct ComboBoxUpdateScope
{
    private ComboBox? comboBox;
    private bool suspendsLayout;
    private bool resumesLayout;
    private bool wasAlreadyScoped;
    internal static readonly HashSet<object> activeComboBoxes;
}

public ref partial struct ControlLayoutScope
{
    internal static readonly HashSet<object> activeControls;
}

public ref partial struct ControlHandleScope
{
    private Control? control;
    private bool recreatesHandle;
    private bool wasAlreadyScoped;
    internal static readonly HashSet<object> activeControls;
}

public ref partial struct ControlSuspendScope
{
    private Control? control;
    private ControlStateFlags scopeFlags;
    private ControlStates scopeOptions;
    internal static readonly HashSet<object> activeControls;

    private void Suspend()
    {
        LoadState set = 0;
        if ((scopeOptions & ControlStates.Layout) != 0)
        {
            control!.SuspendLayout();
            set |= LoadState.LayoutSuspended;
        }

        if ((scopeOptions & ControlStates.Update) != 0)
        {
            if ((scopeFlags & ControlStateFlags.HandleCreated) != 0) (control as ComboBox)?.BeginUpdate();
            (control as ISupportInitialize)?.BeginInit();
            set |= LoadState.UpdateSuspended;
        }

        if ((scopeOptions & ControlStates.Redraw) != 0 && (scopeFlags & ControlStateFlags.HandleCreated) != 0)
        {
            ControlRedrawHelper.SuspendRedraw(control!, true);
            set |= LoadState.RedrawSuspended;
        }

        if ((scopeOptions & ControlStates.HandleCreation) != 0 && (scopeFlags & ControlStateFlags.CreatesHandle) != 0)
            set |= LoadState.HandleCreationPending;
        if (control is UiStateControl holder) holder.UiControlState |= set;
    }
}
