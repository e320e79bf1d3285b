/*
 * What the cube menu reads from its data: the category cubes, the items on a cube's wall, and an
 * item's article, 360 photo or scene. The DB records and the plain data objects implement these.
 */
namespace DataAdapter
{
	public interface iCubeData
	{
		string GetCubeId();
		string GetCubeTitle();
		UnityEngine.Texture2D GetCubeIconTexture();
		float GetCubePreparationPercentage();
	}

	public interface iItemData
	{
		string GetItemId();
		string GetItemTitle();
		UnityEngine.Texture2D GetItemIconTexture();
		Interface.ItemType GetItemDataType();
		float GetItemPreparationPercentage();
		UnityEngine.Texture2D PrepareItemIconTexture(UnityEngine.Texture2D loadingTex);
	}

	public interface iArticleData
	{
		string GetArticleId();
		string GetArticleTitle();
		UnityEngine.Texture2D GetArticleImageTexture();
		string GetArticleTextContent();
		float GetArticlePreparationPercentage();
		UnityEngine.Texture2D PrepareArticleImageTexture(UnityEngine.Texture2D loadingTex);
		bool HasArticleImage();
		string GetArticleExternalLink();
		string GetArticleExternalLinkDescription();
		string GetArticleExternalVideoPath();
		UnityEngine.Texture2D GetArticleThreeSixtyImage();
		float GetArticleThreeSixtyPreparationPercentage();
		UnityEngine.Texture2D PrepareArticleThreeSixtyImage(UnityEngine.Texture2D loadingTex);
		string GetArticleAppPath();
	}

	public interface iThreeSixtyData
	{
		string GetThreeSixtyId();
		UnityEngine.Texture2D GetThreeSixtyImageTexture();
		float GetThreeSixtyPreparationPercentage();
		UnityEngine.Texture2D PrepareThreeSixtyImage(UnityEngine.Texture2D loadingTex);
	}

	public interface iSceneData
	{
		string GetSceneId();
		string GetSceneName();
		bool GetSceneCanRunOnLowEndDevice();
		bool GetSceneRequiresCamera();
		bool GetSceneRequiresGyro();
		bool GetSceneRequiresShadows();
	}

	/// <summary>The category cubes' type ids, as the records' type_id and the adapter's cube ids hold them.</summary>
	public class DataHandler
	{
		public enum DataType
		{
			NEWS = 1,
			ROOM_FEATURES = 2,
			CASE_STUDIES = 3,
			PARTNERS = 4,
			APPS = 5,
			EVENTS = 6,
			INNOVATION_BAR = 7,
			ZALDEFEN = 8
		}
	}
}
