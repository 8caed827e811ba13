/// <summary>Holds a resource of type <typeparamref name="T"/> that it releases when disposed (a locked bitmap holds its bitmap).</summary>
public interface IResourceOwner<out T>
{
}
