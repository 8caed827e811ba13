/// <summary>Base of the JSON models a client sends (client, region, limits, display, platform, session).</summary>
public abstract class SecureJsonModel
{
}
