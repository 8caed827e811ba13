/// <summary>
/// Empty abstract DataEntity that also implements IServiceComponent.
/// </summary>
public abstract class PlainBase
	: DataEntity, IServiceComponent {
	protected PlainBase () { }
}
