using System.Text;

// Its twin stands in Contracts.cs, which waits for FilePath; once Contracts.cs is built, keep one of the two.
public interface IStringBuilderVisitor
{
    bool WriteTo(StringBuilder builder);
}
