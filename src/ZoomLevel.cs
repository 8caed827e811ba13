/// <summary>
/// Six levels with consecutive values; default(ZoomLevel) is Zoom0.
/// </summary>
public enum ZoomLevel
{
	Zoom0 = 0,
	Zoom1 = 1,
	Zoom2 = 2,
	Zoom3 = 3,
	Zoom4 = 4,
	Zoom5 = 5
}
