/// <summary>BLENDFUNCTION of UpdateLayeredWindow.</summary>
public struct BlendFunction
{
    public byte BlendOp;
    public byte BlendFlags;
    public byte SourceConstantAlpha;
    public byte AlphaFormat;
}

/// <summary>The ULW_* flags of UpdateLayeredWindow.</summary>
public enum UpdateLayeredWindowFlags
{
    Alpha = 2,
}

/// <summary>The SW_* commands of ShowWindow.</summary>
public enum ShowWindowCommand
{
    ShowNoActivate = 4,
}
