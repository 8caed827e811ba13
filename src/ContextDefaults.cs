/// <summary>The keys the app root gives its licence resolver: with <see cref="Dialog"/> it has none in advance and asks for one in its dialog.</summary>
public static class ContextDefaults
{
    public const string Dialog = null;
}
