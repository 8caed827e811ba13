/// <summary>A channel (axis) of a three-channel colour; cast from the channel index.</summary>
public enum Mode2
{
    X = 0,
    Y = 1,
    Z = 2,
    Hue = X,
    Saturation = Y,
    Brightness = Z,
}
