using System.CommandLine;
using System.CommandLine.Parsing;

// A command object that runs itself from the parse result (temporary copy of the type in src/Contracts.cs).
public interface ICommandHandler2
{
    int Invoke(ParseResult parseResult, IConsole console);
}
