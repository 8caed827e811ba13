public interface IBoundsPair<T1, T2>
	where T1 : allows ref struct
	where T2 : allows ref struct
{
}
