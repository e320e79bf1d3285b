using UnityEngine;

/// <summary>
/// Class for defining and accessing common textures used throughout the project. 
/// This could be static, but for potential version/config specific features we use a defined MonoBehaviour.
/// Try to use resources where possible.
/// </summary>
public class ZALDEFENDefaultTextureManager : MonoBehaviour {

	#region Instance Singleton
	private static ZALDEFENDefaultTextureManager Instance;
    #endregion

    #region Types and Structures
    public enum TextureType
    {
        None,
        BrokenLink
    }

    #endregion

    #region Inspector Properties

    public Texture2D BrokenLink;

    #endregion

    #region Monobehaviour Functions
    // Update is called once per frame
	private void Update ()
    {
		
	}
	
	void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		init ();
	}
	
	void OnEnable ()
	{
		registerListeners ();
	}
	
	void OnDisable ()
	{
		unregisterListeners ();
	}

    #endregion

	private void init()
	{
	}
	
	private void registerListeners()
	{
	}
	
	private void unregisterListeners()
	{
	}
	
    public static Texture2D GetTexture(TextureType ofType, bool asCopy = false)
    {
        if (Instance != null)
        {
            Texture2D tex = Instance.TexForType(ofType);

            if(asCopy && tex != null)
            {
                tex = (Texture2D)Texture2D.Instantiate(tex);
            }

            return tex;
        }

        return null;
    }

    private Texture2D TexForType(TextureType ofType)
    {
        switch(ofType)
        {
            case TextureType.BrokenLink:
                return BrokenLink;
            case TextureType.None:
            default:
                return null;
        }
    }
}
