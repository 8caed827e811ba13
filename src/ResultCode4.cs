/// <summary>The code an application host keeps in the high word of its flags (<see cref="AppLogger.HighWord"/>).</summary>
public enum ResultCode4 : uint
{
}
