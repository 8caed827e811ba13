// The members of the console session classes (src/ConsoleBasedApp.cs) that their constructors set.
public abstract partial class ConsoleSessionBase
{
	/// <summary>The session created last.</summary>
	public static ConsoleSessionBase Instance { get; private set; }
}

public abstract partial class ConsoleSession
{
	/// <summary>The console session created last.</summary>
	public static ConsoleSession Current { get; private set; }
}
