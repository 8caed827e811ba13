/// <summary>
/// Describes an object which is initialized before use.
/// </summary>
public interface IInitializable
{
	/// <summary>
	/// Initializes the current object.
	/// </summary>
	void Initialize();
}
