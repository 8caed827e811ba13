/*
 * Converts between nullable bool and CheckState, and creates the disposable scope objects callers
 * put in using blocks around control updates, redraws, state changes and cursor changes. Each
 * factory only forwards its arguments to the matching scope constructor.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <see cref="Control"/>
public static class ScopeFactory {
    /// <summary>
    /// Null maps to Indeterminate, false to Unchecked, true to Checked.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CheckState ToCheckState(this bool? value             )
    =>          value switch{null=>CheckState.Indeterminate,false=>
        CheckState.Unchecked,_=>          CheckState.Checked
    };
    /// <summary>
    /// Indeterminate and any value outside the enum both come back as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool? ToNullableBool          (this CheckState state           ) 
    => state switch{CheckState.Checked=>true,CheckState.Unchecked
        =>false, _=>null};
    public static ComboBoxUpdateScope CreateComboRedrawScope(this ComboBox comboBox,bool redraw =true, bool update=true)
        =>new (comboBox,redraw,update);
    public static ControlLayoutScope CreateControlInvalidateScope(this Control control, bool invalidate=true)
    =>           new(control,    invalidate);
    public static ControlHandleScope CreateControlRedrawScope(this Control control, bool invalidate = true)
    =>                new(control, invalidate);
    /// <summary>
    /// When condition is false no scope is constructed and default(ControlHandleScope) is returned,
    /// so the control is left alone.
    /// </summary>
    public static ControlHandleScope CreateRedrawScopeIf(this Control control, bool condition,bool invalidate=true)
    =>!condition ?default(ControlHandleScope):new ControlHandleScope(control, invalidate);
    /// <see cref="Control.Visible"/>
    public static ControlSuspendScope CreateControlStateScope(this Control control, ControlStates states = ControlStates.All,
    bool? visible = default)=>new(control,states,visible);
    /// <summary>
    /// The constructor takes the cursor first, then the control, then the previous cursor.
    /// </summary>
    public static CursorScope CreateCursorScope(this Control? control, Cursor cursor, Cursor? previous = null)
    =>new(cursor, control, previous);
    public static CursorScope CreateWaitCursorScope(this Control control)=>new(Cursors.WaitCursor,control);
}
