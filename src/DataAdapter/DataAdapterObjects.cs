/*
 * Holds the value objects the stub adapter hands out, each implementing one i*Data interface by
 * returning fields set in its constructor. Preparation percentages are fixed at 1, so the data
 * counts as ready at once; the exception is ArticleData's 360 percentage, which is 0. The
 * Prepare*Texture methods fall back to the given loading texture when no texture was supplied, and
 * they store that fallback so later getters return it too. Optional article extras such as links,
 * video, app path and 360 image are reported as absent.
 */
namespace DataAdapter
{
	public class CubeData : iCubeData
	{
		private string Id;
		private string Title;
		private UnityEngine.Texture2D IconTexture;
		
		public CubeData(string id, string title, UnityEngine.Texture2D texture){
			Id = id;
			Title = title;
			IconTexture = texture;
		}
		
		public string GetCubeId(){ return Id; }
		public string GetCubeTitle(){ return Title; }
		public UnityEngine.Texture2D GetCubeIconTexture(){ return IconTexture; }
		
		public float GetCubePreparationPercentage(){ return 1; }
	}
	
	public class ItemData : iItemData
	{
		private string Id;
		private string Title;
		private UnityEngine.Texture2D IconTexture;
		private Interface.ItemType DataType;
		
		public ItemData(string id, string title, UnityEngine.Texture2D texture, Interface.ItemType dataType){
			Id = id;
			Title = title;
			IconTexture = texture;
			DataType = dataType;
		}
		
		public string GetItemId(){ return Id; }
		public string GetItemTitle(){ return Title; }
		public UnityEngine.Texture2D GetItemIconTexture(){ return IconTexture; }
		public Interface.ItemType GetItemDataType(){ return DataType; }
		
		public float GetItemPreparationPercentage(){ return 1; }
		/// <summary>
		/// Assigns as well as returns. Once a null icon is replaced by loadingTex,
		/// GetItemIconTexture yields loadingTex, and a later call with another loading texture
		/// keeps the first one.
		/// </summary>
		public UnityEngine.Texture2D PrepareItemIconTexture(UnityEngine.Texture2D loadingTex){ return IconTexture = (IconTexture != null) ? IconTexture : loadingTex; }
	}
	
	public class ArticleData : iArticleData
	{
		private string Id;
		private string Title;
		private UnityEngine.Texture2D ImageTexture;
		private string TextContent;
		
		public ArticleData(string id, string title, UnityEngine.Texture2D texture, string textContent){
			Id = id;
			Title = title;
			ImageTexture = texture;
			TextContent = textContent;
		}
		
		public string GetArticleId(){ return Id; }
		public string GetArticleTitle(){ return Title; }
		public UnityEngine.Texture2D GetArticleImageTexture(){ return ImageTexture; }
		public string GetArticleTextContent(){ return TextContent; }
		
		public float GetArticlePreparationPercentage(){ return 1; }
		public UnityEngine.Texture2D PrepareArticleImageTexture(UnityEngine.Texture2D loadingTex){ return ImageTexture = (ImageTexture != null) ? ImageTexture : loadingTex; }
		
		/// <summary>
		/// Reports false regardless of whether an ImageTexture was passed to the constructor.
		/// </summary>
		public bool HasArticleImage ()
		{
			return false;
		}
		
		public string GetArticleExternalLink ()
		{
			return null;
		}
		
		public string GetArticleExternalLinkDescription ()
		{
			return null;
		}
		
		public string GetArticleExternalVideoPath ()
		{
			return null;
		}
		
		public UnityEngine.Texture2D GetArticleThreeSixtyImage ()
		{
			return null;
		}
		
		/// <summary>
		/// Returns 0, and PrepareArticleThreeSixtyImage below returns null, so the article's 360
		/// image never reports as ready.
		/// </summary>
		public float GetArticleThreeSixtyPreparationPercentage ()
		{
			return 0;
		}
		
		public UnityEngine.Texture2D PrepareArticleThreeSixtyImage (UnityEngine.Texture2D loadingTex)
		{
			return null;
		}
		
		public string GetArticleAppPath ()
		{
			return null;
		}
	}
	
	public class ThreeSixtyData : iThreeSixtyData
	{
		private string Id;
		private UnityEngine.Texture2D ImageTexture;
		
		public ThreeSixtyData(string id, UnityEngine.Texture2D texture){
			Id = id;
			ImageTexture = texture;
		}
		
		public string GetThreeSixtyId(){ return Id; }
		public UnityEngine.Texture2D GetThreeSixtyImageTexture(){ return ImageTexture; }
		
		public float GetThreeSixtyPreparationPercentage(){ return 1; }
		public UnityEngine.Texture2D PrepareThreeSixtyImage(UnityEngine.Texture2D loadingTex){ return ImageTexture = (ImageTexture != null) ? ImageTexture : loadingTex; }
	}
	
	public class SceneData : iSceneData
	{
		private string Id;
		private string SceneName;
		private bool SceneCanRunOnLowEndDevice;
		private bool SceneRequiresCamera;
		private bool SceneRequiresGyro;
		private bool SceneRequiresShadows;
		
		/// <summary>
		/// Sets every capability flag to true, including the camera, gyro and shadow requirements;
		/// use the longer constructor to set each flag separately.
		/// </summary>
		public SceneData(string id, string sceneName){
			Id = id;
			SceneName = sceneName;
			SceneCanRunOnLowEndDevice = true;
			SceneRequiresCamera = true;
			SceneRequiresGyro = true;
			SceneRequiresShadows = true;
		}
		
		public SceneData(string id, string sceneName, bool canRunOnLowEndDevice, bool requiresCamera, bool requiresGyro, bool requiresShadows){
			Id = id;
			SceneName = sceneName;
			SceneCanRunOnLowEndDevice = canRunOnLowEndDevice;
			SceneRequiresCamera = requiresCamera;
			SceneRequiresGyro = requiresGyro;
			SceneRequiresShadows = requiresShadows;
		}
		
		public string GetSceneId(){ return Id; }
		public string GetSceneName(){ return SceneName; }
		public bool GetSceneCanRunOnLowEndDevice(){ return SceneCanRunOnLowEndDevice; }
		public bool GetSceneRequiresCamera(){ return SceneRequiresCamera; }
		public bool GetSceneRequiresGyro(){ return SceneRequiresGyro; }
		public bool GetSceneRequiresShadows(){ return SceneRequiresShadows; }
	}
}
