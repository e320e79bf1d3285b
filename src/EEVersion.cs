/*
 * Holds the version numbers, the install identity and the per-platform scene lists as statics, and
 * turns them into query-string text for data sync. GenerateInformationString uses reflection to
 * list every public static field and property that is not tagged Ignore.
 * GenerateEEDBSyncAppendString joins device fields built around a stored per-install GUID with the
 * three version values. ParseSceneStrings shortens the scene paths from GetScenesForPlatform to
 * bare names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

/// <summary>
/// Holds global application information as well as runtime platform specific info. The values in this file are accessed through Getters.
/// All of the values can be returned as a string through GenerateInformationString
/// </summary>
public class EEVersion
{
	//--[ Marketing Version ]----------------------------------------------------------------------------------------
	public static string v = "2.2.1";
	
	//--[ Build Version ]--------------------------------------------------------------------------------------------
	public static int vb = 44;
	
	//--[ DatabaseVersion ]------------------------------------------------------------------------------------------
	public static int dbv = 4;
		
	//--[ Bundle Identifier ]---------------------------------------------------------------------------------------
	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	private static string bundleid = "com.eltera.connecZALDEFEN";

	/// <summary>
	/// The scene arrays are private, so the public-only reflection in GenerateInformationString
	/// never reaches them.
	/// </summary>
	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	private static string[] scenes_iOS = new string[] 
	{			   
		"Assets/Modules/Scenes/Sync/SyncScene.unity",
		"Assets/Interface/Scenes/Main.unity",
		"Assets/Modules/Scenes/ARModules/AR_Valmevex.unity",
		"Assets/Modules/Scenes/ARModules/AR_QualaRen.unity",
		"Assets/Modules/Scenes/ARModules/AR_QualaRen2.unity",
		"Assets/Modules/Scenes/ARModules/AR_ElteraCSU.unity",
		"Assets/Modules/Scenes/Gyro/Gyro_Scene.unity",
		"Assets/Modules/Scenes/MapScenes/MapScene_Melbourne.unity",
		"Assets/Modules/Scenes/MapScenes/MapScene_Sydney.unity"
	};

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	private static string[] scenes_and = new string[] 
	{	
		"Assets/Modules/Scenes/Sync/SyncScene.unity",
		"Assets/Interface/Scenes/Main.unity",
		"Assets/Modules/Scenes/ARModules/AR_Valmevex.unity",
		"Assets/Modules/Scenes/ARModules/AR_QualaRen.unity",
		"Assets/Modules/Scenes/ARModules/AR_QualaRen2.unity",
		"Assets/Modules/Scenes/ARModules/AR_ElteraCSU.unity",
		"Assets/Modules/Scenes/Gyro/Gyro_Scene.unity",
		"Assets/Modules/Scenes/MapScenes/MapScene_Melbourne.unity",
		"Assets/Modules/Scenes/MapScenes/MapScene_Sydney.unity"
	};

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	private static string[] scenes_win = new string[] 
	{			   
		"Assets/Modules/Scenes/IBar/IBar.unity"
	};

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	private static string[] scenes_mac = new string[] 
	{			   
		"Assets/Modules/Scenes/IBar/IBar.unity"
	};

	/// <summary>
	/// Resolves the running platform's list, or the Android list on a platform without one (such as
	/// the editor). The Ignore tag keeps this array-typed property out of GenerateInformationString,
	/// which would otherwise throw on it.
	/// </summary>
	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static string[] IncludedScenes 
	{
		get 
		{		
			return GetScenesForPlatform( Application.platform ) ?? scenes_and;
		}
	}

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static string[] IncludedScenesParsed
	{
		get
		{
			return ParseSceneStrings( IncludedScenes, true, true );
		}
	}
			
	//--[ Public Type Fields ]---------------------------------------------------------------------------------------
	public class VersionAttribute : Attribute
	{
		/// <summary>
		/// Ignore is the only kind, and members tagged with it are left out of
		/// GenerateInformationString.
		/// </summary>
		public enum VersionAttributeType
		{
			Ignore = 1
		}

		private VersionAttributeType attType;

		public VersionAttribute(VersionAttributeType asType)
		{
			attType = asType; 
		}

		public VersionAttributeType AttributeType
		{
			get 
			{ 
				return attType;
			}
		}
	}
		
	/// <summary>
	/// The Ignore tag keeps these getters out of GenerateInformationString. Its field pass already
	/// emits v, vb and dbv, so each value appears only once.
	/// </summary>
	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static string VersionMarketingString 
	{
		get 
		{		
			return v;
		}
	}

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static int VersionBuildNumber 
	{
		get 
		{		
			return vb;
		}
	}

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static int VersionDatabaseNumber
	{
		get 
		{		
			return dbv;
		}
	}

	[VersionAttribute(VersionAttribute.VersionAttributeType.Ignore)]
	public static string VersionBundleIdentifier
	{
		get
		{
			return bundleid;
		}
	}

	public override string ToString()
	{
		return GenerateInformationString();
	}

	/// <summary>
	/// With the members shown, no property passes the Ignore check and bundleid is private. The
	/// result is therefore v=2.2.1, vb=44 and dbv=4 joined by ampersands, in the order reflection
	/// lists the fields.
	/// </summary>
	public static string GenerateInformationString()
	{
		string info = string.Empty;				   

		// Iterate through the public properties:
		BindingFlags bf = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		PropertyInfo[] pi_arr = typeof( EEVersion ).GetProperties( bf );
		FieldInfo[] fi_arr = typeof( EEVersion ).GetFields( bf );

		// We need to setup the meta type for iteration
		Type metaType = typeof( EEVersion.VersionAttribute );

		// Properties
		foreach( PropertyInfo pi in pi_arr )
		{
			// Check for the ignore tag
			bool shouldInclude = true;
			object[] attributeObjectArr = pi.GetCustomAttributes( metaType, false );
			// An untagged member is included. When several VersionAttribute tags are present, the
			// last one read decides.
			if( attributeObjectArr != null && attributeObjectArr.Length > 0 )
			{
				foreach( object attAsObj in attributeObjectArr )
				{
					if( metaType.IsInstanceOfType( attAsObj ) )
					{
						shouldInclude = ((VersionAttribute)attAsObj).AttributeType != VersionAttribute.VersionAttributeType.Ignore;
					}
				}
			}

			if( !shouldInclude )
			{
				continue;
			}

			// Check if this is an indexed property (meaning it takes parameters (so it's not supported))
			if( pi.GetIndexParameters().Length > 0 )
			{
				// An untagged indexed or array member ends the whole call with
				// NotImplementedException rather than being skipped. Any new public static array
				// field or property must therefore carry the Ignore tag.
				throw new System.NotImplementedException( "Can Not Currently handle indexed properties - " + pi.Name );
			}
			// Check if we're an array
			else if( pi.PropertyType.IsSubclassOf( typeof( Array ) ) )
			{
				throw new System.NotImplementedException( "Can Not Currently handle array properties - " + pi.Name );
			}
			else
			{
				info += "&" + pi.Name + "=" + pi.GetValue( null, null );			
			}
		}
		
		// Fields
		foreach( FieldInfo fi in fi_arr )
		{
			// Check for the ignore tag
			bool shouldInclude = true;
			object[] attributeObjectArr = fi.GetCustomAttributes( metaType, false );
			if( attributeObjectArr != null && attributeObjectArr.Length > 0 )
			{
				foreach( object attAsObj in attributeObjectArr )
				{
					if( metaType.IsInstanceOfType( attAsObj ) )
					{
						shouldInclude = ((VersionAttribute)attAsObj).AttributeType != VersionAttribute.VersionAttributeType.Ignore;
					}
				}
			}

			if( !shouldInclude )
			{
				continue;
			}

			// Check if we're an array
			if( fi.FieldType.IsSubclassOf( typeof( Array ) ) )
			{
				throw new System.NotImplementedException( "Can Not Currently handle array fields - " + fi.Name );
			}
			else
			{
				info += "&" + fi.Name + "=" + fi.GetValue( null );			
			}
		}
					
		// Strip off the '&' first char
		if( info.Length > 0 )
		{
			// Guarded so that an empty result, when nothing qualifies, stays empty instead of
			// throwing.
			info = info.Remove(0, 1);
		}

		// Return the built string
		return info;
	}

	/// <summary>
	/// Builds di, dp, dm, dg and do from the install GUID, the RuntimePlatform name (such as
	/// Android or IPhonePlayer), the device model, an empty GPU value and the OS text. It then
	/// appends v, vb and dbv. Reading the GUID may create and save one on first run.
	/// </summary>
	public static string GenerateEEDBSyncAppendString()
	{		
		string installGUID = GetUniqueInstallGUID();
		string platform = Application.platform.ToString();
		string model = SystemInfo.deviceModel;
		string gpuInfo = string.Empty;
		string osInfo = SystemInfo.operatingSystem;
		string info = string.Format( "di={0}&dp={1}&dm={2}&dg={3}&do={4}", installGUID, platform, model, gpuInfo, osInfo );
		// Add app version too
		info += string.Format( "&v={0}&vb={1}&dbv={2}", EEVersion.v, EEVersion.vb, EEVersion.dbv );
		return info;
	}

	/// <summary>
	/// Returns a GUID kept in PlayerPrefs for this install. If the older key exists, it is used for
	/// both the read and any rewrite, so installs that stored an ID under it keep the same value.
	/// </summary>
	public static string GetUniqueInstallGUID()
	{
		string key = "EEVersion.InstallGUID";
		// Pre Merge's discontinued version of initial key, we want to keep this installGUID to avoid many-server DB issues
		string mergerKey = "EEDBSync.InstallGUID";
		if( PlayerPrefs.HasKey( mergerKey ) ) 
		{
			key = mergerKey;
		}
		
		string installGUID = PlayerPrefs.GetString( key );
		System.Guid emptyGUID = System.Guid.Empty;
		
		// If the stored value is not a full GUID, generate a new one
		if( emptyGUID.ToString().Length != installGUID.Length )
		{
			// Only the length is compared with the 36-character standard GUID text. A missing key,
			// or a value of any other length, is replaced, while any 36-character string is kept
			// as it is.
			installGUID = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString( key, installGUID );
			// Written to disk at once rather than when PlayerPrefs saves at quit, so the next
			// launch gets the same ID even if the app is killed.
			PlayerPrefs.Save();
		}

		return installGUID;	
	}

	/// <summary>
	/// Returns the stored array itself, so a caller that changes it changes the kept list. Any
	/// platform not listed gives null.
	/// </summary>
	public static string[] GetScenesForPlatform( RuntimePlatform forPlat )
	{
		switch( forPlat )
		{
			case RuntimePlatform.IPhonePlayer: return scenes_iOS;
			case RuntimePlatform.Android: return scenes_and;
			case RuntimePlatform.WindowsPlayer: return scenes_win;
			case RuntimePlatform.OSXPlayer: return scenes_mac;
			default: return null;
		}	
	}

	/// <summary>
	/// Drops null or empty entries and keeps the order. With both flags on,
	/// Assets/Modules/Scenes/Sync/SyncScene.unity becomes SyncScene. The scenes argument must not
	/// be null, and GetScenesForPlatform returns null for unlisted platforms.
	/// </summary>
	public static string[] ParseSceneStrings( string[] scenes, bool clipPath = true, bool clipExtension = true ) 
	{
		List<string> parsedScenes = new List<string>();
		
		for(int i = 0; i < scenes.Length; ++i)
		{
			string scene = scenes[i];
			
			// Be sure it's not null
			if(!string.IsNullOrEmpty(scene))
			{
				// Clip Path
				if( clipPath )
				{
					// Cuts at the last slash so only the file name stays. A name with no slash is
					// left whole.
					int slashIndex = scene.LastIndexOf("/");
					if(slashIndex >= 0) {
						scene = scene.Substring(slashIndex + 1);
					}
				}
				
				// Clip .unity
				if( clipExtension )
				{
					int extensionIndex = scene.LastIndexOf(".unity");
					if(extensionIndex >= 0) {
						scene = scene.Substring(0, extensionIndex);
					}
				}	
				
				parsedScenes.Add(scene);
			}
		}
		
		return parsedScenes.ToArray();
	}
}
