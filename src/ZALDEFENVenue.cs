/// <summary>
/// The venues' ids in the ZALDEFENVenues table.
/// </summary>
public class ZALDEFENVenue
{
	public enum Id
	{
		InnovationBar = 1,
		TheEngagementCentre = 2
	}
}
