// Marker on the settings classes (their base lists named it CommandBase, which is also the name of the command class).
public interface ISettingsMarker
{
}
