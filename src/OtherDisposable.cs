/*
 * Defines using-style scopes that suspend work on a WinForms control and undo it on Dispose. Each
 * scope type keeps a static set of the controls it currently holds. A constructor that finds its
 * control already in the set marks itself as already scoped, and that scope's Dispose does
 * nothing, so only the outermost scope suspends and resumes. On UiStateControl targets the scopes
 * also set and clear LoadState flags; ControlSuspendScope reads these flags and the other scopes'
 * sets to skip suspending what is already suspended. As ref structs they live only on the stack
 * and work with using statements.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

public ref partial struct ComboBoxUpdateScope
{
    public ComboBoxUpdateScope(ComboBox? con, bool suspendView = true, bool repaint = true)
    {
        comboBox = null;
        suspendsLayout = false;
        resumesLayout = false;
        wasAlreadyScoped = false;
        // A null combo box gives an inert scope whose Dispose returns at once.
        if (con is null) return;
        comboBox = con;
        suspendsLayout = suspendView;
        resumesLayout = repaint;
        wasAlreadyScoped = false;
        // Only the first scope for a combo box registers it, sets the suspended flags, suspends
        // redraw if requested and calls BeginUpdate.
        if (!(wasAlreadyScoped = activeComboBoxes.Contains(comboBox)))
        {
            activeComboBoxes.Add(comboBox);
            if (comboBox is UiStateControl wow)
                wow.UiControlState |= LoadState.UpdateSuspended | LoadState.RedrawSuspended; // suspend changes
            Suspend();
            comboBox.BeginUpdate();
        }
    }

    static ComboBoxUpdateScope()
    {
        activeComboBoxes = new HashSet<object>();
    }

    private void Suspend()
    {
        // Redraw is touched only when suspendView was true; resumesLayout then decides whether
        // Resume repaints.
        if (!suspendsLayout) return;
        ControlRedrawHelper.SuspendRedraw(comboBox!, false);
    }

    private void Resume()
    {
        if (!suspendsLayout) return;
        ControlRedrawHelper.ResumeRedraw(comboBox!, resumesLayout, false, false);
    }

    public void Dispose()
    {
        if (comboBox is null || wasAlreadyScoped) return;
        // Undoes the constructor's work, then removes the combo box from the set so a later scope
        // can suspend it again.
        comboBox.EndUpdate();
        Resume();
        if (comboBox is UiStateControl wow)
            wow.UiControlState &= ~(LoadState.UpdateSuspended | LoadState.RedrawSuspended);
        activeComboBoxes.Remove(comboBox);
    }
}

public ref partial struct ControlLayoutScope
{
    /// <summary>
    /// Null when constructed with null, which makes Dispose a no-op.
    /// </summary>
    private Control? control;
    private bool resumesLayout;
    private bool wasAlreadyScoped;

    public ControlLayoutScope(Control ctrl, bool performLayout = true)
    {
        control = null;
        resumesLayout = false;
        wasAlreadyScoped = false;
        if (ctrl is null) return;
        control = ctrl;
        resumesLayout = performLayout;
        wasAlreadyScoped = false;
        // The outermost scope suspends layout and sets LayoutSuspended; inner scopes for the same
        // control do nothing in the constructor or in Dispose.
        if (!(wasAlreadyScoped = activeControls.Contains(control)))
        {
            activeControls.Add(control);
            if (control is UiStateControl wow)
                wow.UiControlState |= LoadState.LayoutSuspended; // suspend changes
            control.SuspendLayout();
        }
    }

    static ControlLayoutScope()
    {
        activeControls = new HashSet<object>();
    }

    public void Dispose()
    {
        if (control is null || wasAlreadyScoped) return;
        // resumesLayout decides whether ResumeLayout performs pending layout right away.
        control.ResumeLayout(resumesLayout);
        if (control is UiStateControl wow)
            wow.UiControlState &= ~LoadState.LayoutSuspended;
        activeControls.Remove(control);
    }
}

public ref partial struct ControlHandleScope
{
    public ControlHandleScope(Control? ctrl, bool suspendView = true)
    {
        control = null;
        recreatesHandle = false;
        wasAlreadyScoped = false;
        if (ctrl is null) return;
        control = ctrl;
        recreatesHandle = suspendView;
        // A control without a handle counts as already scoped, so redraw is neither suspended nor
        // resumed for it.
        wasAlreadyScoped = !control.IsHandleCreated;
        if (!wasAlreadyScoped)
            if (!(wasAlreadyScoped = activeControls.Contains(control)))
            {
                activeControls.Add(control);
                Suspend();
            }
    }

    static ControlHandleScope()
    {
        activeControls = new HashSet<object>();
    }

    private void Suspend()
    {
        ControlRedrawHelper.SuspendRedraw(control!, true);
        if (control is UiStateControl wow)
            wow.UiControlState |= LoadState.RedrawSuspended;
    }

    private void Resume()
    {
        ControlRedrawHelper.ResumeRedraw(control!, recreatesHandle, true, true);
        if (control is UiStateControl wow)
            wow.UiControlState &= ~LoadState.RedrawSuspended;
    }

    public void Dispose()
    {
        if (control is null || wasAlreadyScoped) return;
        Resume();
        activeControls.Remove(control);
    }
}

public ref partial struct ControlSuspendScope
{
    public ControlSuspendScope(Control? ctrl, ControlStates suspendLayoutOpt = ControlStates.All, bool? newTargetHandleCreate = null)
    {
        control = null;
        scopeFlags = 0;
        scopeOptions = 0;
        if (ctrl is null) return;
        control = ctrl;
        var wow = ctrl is UiStateControl holder ? holder.UiControlState : 0;
        // Each requested kind is dropped when it is already suspended, shown by a UiStateControl
        // flag or by membership in the matching scope's set, so Resume never undoes a suspension
        // it did not make.
        if ((suspendLayoutOpt & ControlStates.Redraw) != 0 && ((wow & LoadState.RedrawSuspended) != 0 || ControlHandleScope.activeControls.Contains(ctrl)))
            suspendLayoutOpt &= ~ControlStates.Redraw;
        if ((suspendLayoutOpt & ControlStates.Layout) != 0 && ((wow & LoadState.LayoutSuspended) != 0 || ControlLayoutScope.activeControls.Contains(ctrl)))
            suspendLayoutOpt &= ~ControlStates.Layout;
        if ((suspendLayoutOpt & ControlStates.Update) != 0 && ((wow & LoadState.UpdateSuspended) != 0 || (ctrl is ComboBox && ComboBoxUpdateScope.activeComboBoxes.Contains(ctrl))))
            suspendLayoutOpt &= ~ControlStates.Update;
        scopeOptions = suspendLayoutOpt;

        // Sets, clears or keeps HandleCreationPending according to newTargetHandleCreate; for
        // example, false removes the bit.
        var targetState = newTargetHandleCreate switch
        {
            true => wow | LoadState.HandleCreationPending,
            false => wow & ~LoadState.HandleCreationPending,
            null => wow
        };
        // CreatesHandle can only be recorded for UiStateControl targets with non-zero state,
        // because wow is 0 for any other control.
        var isHandleCreateNewValue = wow != 0 && (targetState & LoadState.HandleCreationPending) != 0;

        // HandleCreated is sampled here; Resume checks it to skip EndUpdate and the redraw resume
        // for controls that had no handle at construction.
        scopeFlags = (isHandleCreateNewValue ? ControlStateFlags.CreatesHandle : 0) | (ctrl.IsHandleCreated ? ControlStateFlags.HandleCreated : 0);
        if (!CoreHelpers.AssignOut(activeControls.Contains(control), out var oh))
        {
            activeControls.Add(control); // nested
            Suspend();
        }
        else if (oh) scopeFlags |= ControlStateFlags.AlreadyScoped;
    }

    static ControlSuspendScope()
    {
        activeControls = new HashSet<object>();
    }

    public void Dispose()
    {
        if (control is null || (scopeFlags & ControlStateFlags.AlreadyScoped) != 0) return;
        Resume();
        activeControls.Remove(control);
    }

    private void Resume()
    {
        // Collects the LoadState bits for each part actually resumed and clears them together at
        // the end.
        LoadState cleared = 0;
        if ((scopeOptions & ControlStates.Layout) != 0)
        {
            control!.ResumeLayout((scopeOptions & ControlStates.PerformLayout) != 0);
            cleared |= LoadState.LayoutSuspended;
        }

        if ((scopeOptions & ControlStates.Update) != 0)
        {
            if ((scopeFlags & ControlStateFlags.HandleCreated) != 0) (control as ComboBox)?.EndUpdate();
            (control as ISupportInitialize)?.EndInit();
            cleared |= LoadState.UpdateSuspended;
        }

        if ((scopeOptions & ControlStates.Redraw) != 0 && (scopeFlags & ControlStateFlags.HandleCreated) != 0)
        {
            ControlRedrawHelper.ResumeRedraw(control!, (scopeOptions & ControlStates.Repaint) != 0, (scopeOptions & ControlStates.IncludeSelf) != 0, true);
            cleared |= LoadState.RedrawSuspended;
        }

        // HandleCreationPending is cleared when HandleCreation was requested and this scope did
        // not record CreatesHandle.
        if ((scopeOptions & ControlStates.HandleCreation) != 0 && (scopeFlags & ControlStateFlags.CreatesHandle) == 0)
            cleared |= LoadState.HandleCreationPending;
        if (control is UiStateControl holder) holder.UiControlState &= ~cleared;
    }
}

/// <summary>
/// Applies a cursor for the scope's lifetime and restores the earlier one on Dispose.
/// </summary>
public ref struct CursorScope
{
    private Cursor? previousCursor;
    private Control? targetControl;

    /// <summary>
    /// Restores whatever Cursor.Current was; WaitCursorScopeWithDefault always restores
    /// Cursors.Default instead.
    /// </summary>
    public static CursorScope WaitCursorScope => new(Cursors.WaitCursor);

    public static CursorScope WaitCursorScopeWithDefault => new(Cursors.WaitCursor, null, Cursors.Default);

    public CursorScope(Cursor IntPtr, Control? control = null, Cursor? cur_restore = null)
    {
        // The restore target is cur_restore if given, otherwise the control's cursor, otherwise
        // Cursor.Current.
        previousCursor = cur_restore ?? (control?.Cursor ?? Cursor.Current);
        if (control is not null) control.Cursor = IntPtr;
        else Cursor.Current = IntPtr;
        targetControl = control;
    }

    public void Dispose()
    {
        // Falls back to the default cursor when nothing was captured.
        var cur_restore = previousCursor ?? Cursors.Default;
        if (targetControl is not null) targetControl.Cursor = cur_restore;
        else Cursor.Current = cur_restore;
    }
}
