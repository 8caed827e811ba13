using System;

public interface IOrderable<T> : IComparable<T>, IEquatable<T>
	where T : allows ref struct
{
}
