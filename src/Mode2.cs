/// <summary>
/// One of the three components of a colour model: X, Y, Z, which for the hue models are hue, saturation and
/// brightness (the value is the component's index).
/// </summary>
public enum Mode2
{
    X = 0,
    Y = 1,
    Z = 2,
    Hue = X,
    Saturation = Y,
    Brightness = Z,
}
