/*
 * A catalogue of asset paths inside a Resources folder, grouped into textures, prefabs and sounds.
 * Each path is wrapped in a typed Resource<T> whose Load calls Resources.Load again every time it
 * is called. ResourceManager is a singleton created on first access and exposes the three
 * catalogues, for example ResourceManager.Resources.Textures.SolidWhite.Load().
 */
using UnityEngine;

namespace Interface
{
	public class TextureResources
	{
		public TextureResource IconSample = new TextureResource( "Interface/Textures/Testing/0" );
		public TextureResource BlueBar = new TextureResource("Interface/Textures/Testing/Bar");
		public TextureResource Map360 = new TextureResource( "Interface/Textures/Testing/Map360" );
		public TextureResource LoadingDisc = new TextureResource( "Interface/Textures/LoadingSpinner2" );
		public TextureResource LoadingBarFG = new TextureResource( "Interface/Textures/Misc/Loading/LoadFG" );
		public TextureResource LoadingBarBG = new TextureResource( "Interface/Textures/Misc/Loading/LoadBG" );
		public TextureResource SolidWhite = new TextureResource( "Interface/Textures/White" );
		public TextureResource BlueElteraFan = new TextureResource( "Interface/Textures/BlueFan" );
		public TextureResource MoreArrow = new TextureResource( "Interface/Textures/Arrow" );
		public TextureResource ArticleThreeSixtyIcon = new TextureResource( "Interface/Textures/Misc/ArticleTextures/Article360Button" );
		public TextureResource ArticleVideoIcon = new TextureResource( "Interface/Textures/Misc/ArticleTextures/ArticleVideoButton" );
		public TextureResource ArticleAppIcon = new TextureResource( "Interface/Textures/Misc/ArticleTextures/ArticleAppButton" );
		public TextureResource ArticleLinkIcon = new TextureResource( "Interface/Textures/Misc/ArticleTextures/ArticleAppButton" );
	}

	public class PrefabResources
	{
		public PrefabResource NavigationMenu = new PrefabResource( "Interface/Prefabs/NavigationMenu" );
		public PrefabResource SceneTransition = new PrefabResource( "Interface/Prefabs/SceneTransition" );
		public PrefabResource ContentPanel = new PrefabResource( "Interface/Prefabs/ContentPanel" );
		public PrefabResource ThreeSixtyRoom = new PrefabResource( "Interface/Prefabs/ThreeSixtyRoom" );
		public PrefabResource CubeShadow = new PrefabResource( "Interface/Prefabs/Misc/Shadow/Shadow" );
		public PrefabResource FloorPlane = new PrefabResource( "Interface/Prefabs/Misc/Floor/FloorPlane" );
		public PrefabResource ItemCubeTapParticle = new PrefabResource( "Interface/Prefabs/Misc/Particles/ItemCubeTap" );
	}

	public class SoundResources
	{
		public SoundResource ElteraTheme = new SoundResource( "Interface/Sounds/ElteraTheme" );
		public SoundResource Select = new SoundResource( "Interface/Sounds/Click" );
		public SoundResource Swoosh = new SoundResource( "Interface/Sounds/Swoosh1" );
		public SoundResource Wind = new SoundResource( "Interface/Sounds/Wind" );
		public SoundResource ShortWoosh = new SoundResource( "Interface/Sounds/Whoosh" );
		public SoundResource LongWoosh = new SoundResource( "Interface/Sounds/Whoosh2" );
		public SoundResource ItemCubeHover = new SoundResource( "Interface/Sounds/Wind" );
	}

	/// <summary>
	/// Stores only the path and keeps no loaded object. The "as T" cast returns null when the asset
	/// is missing or has a different type.
	/// </summary>
	public class Resource<T> where T : Object
	{
		private string m_path;
		public Resource( string path )
		{
			m_path = path;
		}

		public T Load()
		{
			return Resources.Load( m_path ) as T;
		}
	}

	public class TextureResource : Resource<Texture2D>
	{
		public TextureResource( string path ) : base( path ) 
		{
		}
	}

	public class PrefabResource : Resource<GameObject>
	{
		public PrefabResource( string path ) : base( path ) 
		{
		}
	}

	public class SoundResource : Resource<AudioClip>
	{
		public SoundResource( string path ) : base( path )
		{
		}
	}

	public class ResourceManager 
	{
		public PrefabResources Prefabs = new PrefabResources();
		public TextureResources Textures = new TextureResources();
		public SoundResources Sounds = new SoundResources();

		private static ResourceManager m_instance;
		/// <summary>
		/// The instance is created on the first read and the same one is returned afterwards.
		/// </summary>
		public static ResourceManager Resources
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = new ResourceManager();
				}

				return m_instance;
			}
		}

		/// <summary>
		/// A private constructor means the instance can only be reached through the Resources
		/// property.
		/// </summary>
		private ResourceManager(){}
	}
}
