// A command object that runs itself and returns its result (temporary copy of the type in src/Contracts.cs).
public interface IExecutable<out T>
{
    T Execute();
}
