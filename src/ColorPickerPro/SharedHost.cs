/*
 * Exposes the most recently constructed SharedHost through the static Current property, which
 * every constructor call sets.
 */
namespace ColorPickerPro;
#pragma warning disable 0169, 0618, 1591

internal sealed partial class SharedHost : SingletonHost
{
	private static SharedHost clv;

	internal static SharedHost Current { get => clv; private set => clv = value; }

	public SharedHost(): base()=>Current = this;
}
