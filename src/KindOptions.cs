/// <summary>
/// 要素の種類を保持するクラスです。
/// </summary>
public class KindOptions : EnumValueHolder<KindOptions.ElementKind>
{
	/// <summary>
	/// Hands the kind and the name to the base holder, with null for its second and fourth
	/// arguments.
	/// </summary>
	public KindOptions(ElementKind kind, string name = "") : base(kind, null, name, null)
	{
	}

	/// <summary>
	/// TransformFactory.Clip throws a KindOptions built from one of these kinds when a strict clip
	/// fails.
	/// </summary>
	public enum ElementKind
	{
		Slot0 = 0,
		Pixel = 1,
		Slot2 = 2,
		Slot3 = 3,
		Slot4 = 4,
		Slot5 = 5,
		Slot6 = 6,
		Slot7 = 7,
		Slot8 = 8,
		Slot9 = 9,
	}
}
