namespace Interface
{
	/// <summary>What a menu item opens; the names are also the item cubes' tags.</summary>
	public enum ItemType
	{
		Article,
		ThreeSixty,
		Scene,
		Application,
		Unknown
	}
}
