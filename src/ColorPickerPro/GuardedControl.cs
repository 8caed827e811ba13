/*
 * Base user control that reports whether this control's active flag is currently set.
 */
namespace ColorPickerPro;
#pragma warning disable 0169, 0618, 1591

public class GuardedControl : UserControlBase
{
	protected bool IsSuppressed => ControlStateHelper.IsActiveFlagSet(this);

	public GuardedControl(): base() {}
}
