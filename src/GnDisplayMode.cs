/// <summary>
/// Names the two screen orientations a display can take, portrait or landscape.
/// </summary>
public enum GnDisplayMode
{
	Portrait,
	Landscape
}
