/*
 * Holds the main scene's name as a compile-time constant so callers refer to it from one place.
 */
namespace Utils
{
	public class SceneNames 
	{
		public const string MainSceneName = "CircleCube_v1";
	}
}
