/// <summary>
/// The device orientation MetrikGUI lays its design resolution out for.
/// </summary>
public enum Orientation
{
	PORTRAIT,
	LANDSCAPE
}
