// Markers of the value holders (src/ValueSubject.cs, src/FileHelper.cs, src/ValueHolderBase.cs, the controls);
// no member of them is called.
public interface IBindable<T>
{
}

