/// <summary>
/// Builds a CommonOptions from an existing one, passing it and its Source to the base constructor.
/// </summary>
public class ContextWrapper(CommonOptions common) : CommonOptions(common, common.Source );
