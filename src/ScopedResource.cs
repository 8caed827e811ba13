using System.Runtime.InteropServices;

/// <summary>A handle opened for a path; <see cref="Release"/> closes it.</summary>
public struct ScopedResource<T> where T : SafeHandle
{
	private T resource;

	public ScopedResource(FilePath root, T resource)
	{
		Root = root;
		this.resource = resource;
	}

	public FilePath Root { get; }

	public bool TryGetResource(out T value)
	{
		value = resource;
		return value is { IsInvalid: false, IsClosed: false };
	}

	public void Release()
	{
		resource?.Dispose();
		resource = null;
	}
}
