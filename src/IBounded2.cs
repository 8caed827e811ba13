/// <summary>The fixed number of components of a type. The versions of the code name the member differently.</summary>
public interface IBounded2
{
    static virtual int ComponentCount => 0;

    static virtual int __n414a707c9f6230c706675fa1() => 0;
}
