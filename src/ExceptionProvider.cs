/*
 * Describes how to obtain an exception lazily: from a ready instance, a factory, a type to
 * instantiate, or only a message for the caller to use when it builds its own. It is a ref struct,
 * so it lives on the stack, and the ThrowHelper guards take it by reference. Instance creates or
 * returns the exception only when read, and Message supplies text when Instance is null.
 */
using System;
using System.IO;

public readonly ref struct ExceptionProvider
{
    private readonly Exception? _exception;
    private readonly Func<Exception>? _factory;
    private readonly Type? _type;
    private readonly string? _message;

    public string? Message => _message;

    /// <summary>
    /// Each constructor sets one source and defaults the other fields, so at most one branch of
    /// Instance applies.
    /// </summary>
    public ExceptionProvider(Exception? exception)
    {
        _exception = exception;
        _factory = default;
        _message = default;
        _type = default;
    }
    
    public ExceptionProvider(Func<Exception>? factory)
    {
        _factory = factory;
        _exception = default;
        _message = default;
        _type = default;
    }
    
    public ExceptionProvider(string? message)
    {
        _factory = default;
        _exception = default;
        _message = message;
        _type = default;
    }
    
    public ExceptionProvider(Type? type)
    {
        _factory = default;
        _exception = default;
        _message = default;
        _type = type;
    }

    /// <summary>
    /// Checks the factory first, then the type, then the stored instance; a factory or type
    /// produces a new exception on every read.
    /// </summary>
    public Exception? Instance 
    {
        get
        {
            if (_factory is not null)
            {
                return _factory();
            }

            if (_type is not null)
            {
                // Activator needs a public parameterless constructor, and a type that is not an
                // Exception gives null.
                return Activator.CreateInstance(_type) as Exception;
            }
            
            return _exception;
        }
    }

    public static Exception? GetException(ExceptionProvider provider) => provider.Instance;

    public static ExceptionProvider FromException(Exception? exception) => new (exception);
    
    public static ExceptionProvider FromFactory(Func<Exception>? factory) => new (factory);
    
    public static ExceptionProvider FromMessage(string? message) => new (message);
    
    public static ExceptionProvider FromType(Type? type) => new (type);

    /// <summary>
    /// Cached factories for common exception types, which can be given to FromFactory because Func
    /// is covariant in its result.
    /// </summary>
    public static readonly Func<ArgumentException> ArgumentFactory = static () => new ArgumentException();
    
    public static readonly Func<NullReferenceException> NullReferenceFactory = static () => new NullReferenceException();
    
    public static readonly Func<ArgumentOutOfRangeException> ArgumentOutOfRangeFactory = static () => new ArgumentOutOfRangeException();
    
    public static readonly Func<IndexOutOfRangeException> IndexOutOfRangeFactory = static () => new IndexOutOfRangeException();
    
    public static readonly Func<DelayException> DelayFactory = static () => new DelayException();

    public static readonly Func<OverflowException> OverflowFactory = static () => new OverflowException();

    public static readonly Func<InvalidOperationException> InvalidOperationFactory = static () => new InvalidOperationException();

    public static readonly Func<FileNotFoundException> FileNotFoundFactory = static () => new FileNotFoundException();
}
