namespace Interface
{
	/// <summary>The menu's own tags beside the item types' names.</summary>
	public enum CustomTags
	{
		Untagged,
		ItemCube
	}
}
