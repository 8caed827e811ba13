using System.CommandLine;
using System.CommandLine.Parsing;
using System.Threading;
using System.Threading.Tasks;

// A command object that runs itself from the parse result.
public interface IInvocable
{
    Task<int> __n560eadc08b3e74d33891c126(ParseResult parseResult, IConsole console, CancellationToken cancellationToken);
}
