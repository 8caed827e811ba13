/// <summary>
/// Gives each subclass one lazily created shared instance, built with its parameterless
/// constructor.
/// </summary>
public abstract class Singleton2<T>
    : ProductBase
    ,
      IEnumeratorSource<T>
  where T: Singleton2<T>, new()
{
  private static T? instance;
  public static T Instance => instance ??= new();

  protected Singleton2()
  {
  }
}
