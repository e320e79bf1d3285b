/*
 * Builds a map from a prefab, textures its floor from the map record, and spawns one cube button
 * per button record. Mouse drags pan the map camera with damped momentum inside the cap ranges.
 * Clicking a cube resolves it to a feature, instantiates a hidden 360 room and starts a forward
 * fade. Update then runs a small state machine on ThreeSixtyGameObject, threeSixtyStarted and the
 * fade direction. At full fade a loaded room is revealed, while a room flagged by MenuGoBack is
 * destroyed. OnGUI draws the fade overlay and a loading spinner.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface;
using Interface.Core;

public class MapSceneManager : MonoBehaviour, IMenuActionReceiver
{
	public GameObject MapPrefab;
	public string MapPrefabPath;
	public GameObject CubeButtonPrefab;
	public string CubeButtonPrefabPath;
	public int MapID;
	public Material MapFloorMaterial;
	public Camera MapCamera;
	public Vector2 MapCameraMovementCapX;
	public Vector2 MapCameraMovementCapY;
	public Vector2 MapPlaneSize;
	public Vector2 MapCameraMovementRate = new Vector2(0.003f, 0.003f);
	public float MovementDampRate = 0.15f;
	public float FadingThreeSixtyDuration = 0.5f;

	private GameObject instantiatedMapContent;
	private Transform cubeButtonsAnchor;
	private Vector3 PreviousMousePos;
	private GameObject ThreeSixtyGameObject;
	private bool threeSixtyStarted = false;
	private bool fadingThreeSixtyForwards = false;
	private float fadingThreeSixtyStartTime;
	/// <summary>
	/// Overlay strength from 0 to 1, recomputed every frame from the fade start time and direction.
	/// </summary>
	private float fadingThreeSixtyLerpVal;
	/// <summary>
	/// Pan speed in screen pixels per frame; MapCameraMovementRate converts it to world units.
	/// </summary>
	private Vector2 movementVelocity;
	private GuiUtils guiUtils;
	/// <summary>
	/// Feature whose room is shown or loading; it is null when no room exists.
	/// </summary>
	private ZALDEFENFeature currentFeatureRecord;

	void OnGUI ( )
	{
		guiUtils.DrawFadeTexture ( fadingThreeSixtyLerpVal );

		if ( currentFeatureRecord != null )
		{
			float progress = currentFeatureRecord.GetInitialisationProgress ( );
			if ( progress < 1.0f )
			{
				guiUtils.DrawSpinner ( );
				guiUtils.DrawLoading ( progress );
			}
		}
	}

	void Update ( )
	{
		// Elapsed fraction of the fade. For example, 0.25 s into a 0.5 s fade gives 0.5; a zero or
		// negative duration jumps straight to 1.
		fadingThreeSixtyLerpVal = FadingThreeSixtyDuration > 0.0f ? ( Time.realtimeSinceStartup - fadingThreeSixtyStartTime ) / FadingThreeSixtyDuration : 1.0f;
		// A backward fade inverts the fraction, so once it finishes the overlay settles at 0,
		// while a finished forward fade settles at 1.
		fadingThreeSixtyLerpVal = fadingThreeSixtyForwards ? Mathf.Clamp01 ( fadingThreeSixtyLerpVal ) : 1.0f - Mathf.Clamp01 ( fadingThreeSixtyLerpVal );

		if ( ThreeSixtyGameObject != null )
		{
			// Nothing changes until a forward fade fully covers the screen, which hides the room
			// while it is revealed or removed.
			if ( fadingThreeSixtyForwards && fadingThreeSixtyLerpVal >= 1.0f )
			{
				// False means the room was just created and waits to be revealed; true means
				// MenuGoBack asked to leave it.
				if ( !threeSixtyStarted )
				{
					//only show the room once its content has finished loading
					if ( currentFeatureRecord != null && currentFeatureRecord.GetInitialisationProgress ( ) >= 1.0f )
					{
						threeSixtyStarted = true;
						SwitchThreeSixtyFade ( false );
						ThreeSixtyGameObject.SetActive ( true );
					}
				}
				else
				{
					// The room is destroyed behind the full overlay, and the reversed fade reveals
					// the map again.
					threeSixtyStarted = false;
					DestroyThreeSixtyGameObject ( );
					SwitchThreeSixtyFade ( false );
				}
			}
		}
		else
		{
			// Map clicks and panning only run while no room exists.
			if ( Input.GetMouseButtonDown ( 0 ) )
			{
				PreviousMousePos = Input.mousePosition;

				GameObject hitObject = DORTANEX.Helper.RaycastHelper.Raycast ( MapCamera, Input.mousePosition, -1 );
				int buttonID;
				// SetUpSpinningCubes renames each cube collider to its button record id, so a
				// numeric name identifies the button; any other hit is ignored.
				if ( hitObject != null && int.TryParse ( hitObject.name, out buttonID ) )
				{
					ZALDEFENMap_Button buttonRecord = EEDBRecord<ZALDEFENMap_Button>.Find ( buttonID, "id" );
					if ( buttonRecord != null )
					{
						ZALDEFENFeature featureRecord = EEDBRecord<ZALDEFENFeature>.Find ( buttonRecord.feature_id, "id" );
						if ( featureRecord != null )
						{
							SetUpThreeSixtyGameObject ( featureRecord );
						}
					}
				}
			}
			else if ( Input.GetMouseButton ( 0 ) )
			{
				Vector3 mouseDelta = Input.mousePosition - PreviousMousePos;
				movementVelocity.x = mouseDelta.x;
				movementVelocity.y = mouseDelta.y;
				PreviousMousePos = Input.mousePosition;
			}
			else if ( !Input.GetMouseButtonUp ( 0 ) )
			{
				// On the release frame the velocity is kept unchanged, then damped every frame.
				// With a rate of 0.15, a speed of 100 becomes 85, then 72.25.
				movementVelocity = Vector2.Lerp ( movementVelocity, Vector2.zero, MovementDampRate );
			}

			if ( MapCamera != null )
			{
				Vector3 camPos = MapCamera.transform.position;
				camPos.x += movementVelocity.x * MapCameraMovementRate.x;
				camPos.z += movementVelocity.y * MapCameraMovementRate.y;
				// In each cap vector, x is the minimum and y the maximum; screen y drives world z.
				camPos.x = Mathf.Clamp ( camPos.x, MapCameraMovementCapX.x, MapCameraMovementCapX.y );
				camPos.z = Mathf.Clamp ( camPos.z, MapCameraMovementCapY.x, MapCameraMovementCapY.y );
				MapCamera.transform.position = camPos;
			}
		}
	}

	void Start ( )
	{
		init ( );
	}

	void OnEnable ( )
	{
		registerListeners ( );
	}

	void OnDisable ( )
	{
		unregisterListeners ( );
	}

	void init ( )
	{
		if ( instantiatedMapContent == null )
		{
			// An assigned prefab takes precedence over loading from the Resources path.
			GameObject mapSource = MapPrefab != null ? MapPrefab : (GameObject)Resources.Load ( MapPrefabPath );
			if ( mapSource != null )
			{
				instantiatedMapContent = (GameObject)Instantiate ( mapSource );
			}
		}

		if ( MapFloorMaterial != null )
		{
			ZALDEFENMap mapRecord = EEDBRecord<ZALDEFENMap>.Find ( MapID, "id" );
			if ( mapRecord != null )
			{
				MapFloorMaterial.mainTexture = mapRecord.imageAsTexture ( );
			}
		}

		// The cube anchor is parented under the map content, so the map must be instantiated
		// first.
		SetUpSpinningCubes ( MapID );

		if ( guiUtils == null ) guiUtils = new GuiUtils ( );

		// Backdating the start by one duration makes the first frame read as a finished backward
		// fade. The fraction is 1, so the overlay is 1 - 1 = 0.
		fadingThreeSixtyStartTime = Time.realtimeSinceStartup - FadingThreeSixtyDuration;
	}

	void registerListeners ( )
	{
	}

	void unregisterListeners ( )
	{
	}

	public void MenuGoBack ( int tabNumber )
	{
		// Acts only while a room exists. The flag makes the next complete forward fade destroy the
		// room instead of revealing it.
		if ( ThreeSixtyGameObject != null )
		{
			NavigationMenuBehaviour nmb = FindObjectOfType ( typeof ( NavigationMenuBehaviour ) ) as NavigationMenuBehaviour;
			if ( nmb != null )
			{
				nmb.HideTab ( 2, true );
			}

			threeSixtyStarted = true;
			// If a forward fade is still running, for example while the room loads, it continues
			// and ends in destruction.
			if ( !fadingThreeSixtyForwards )
			{
				SwitchThreeSixtyFade ( true );
			}
		}
	}

	public void MenuGoToHome ( )
	{
	}

	void SetUpSpinningCubes ( int withMapID )
	{
		if ( cubeButtonsAnchor == null )
		{
			cubeButtonsAnchor = new GameObject ( "CubeButtonAnchor" ).transform;
		}

		if ( instantiatedMapContent != null )
		{
			cubeButtonsAnchor.parent = instantiatedMapContent.transform;
		}

		cubeButtonsAnchor.localPosition = Vector3.zero;
		cubeButtonsAnchor.localScale = Vector3.one;
		cubeButtonsAnchor.localRotation = Quaternion.identity;

		GameObject buttonSource = CubeButtonPrefab != null ? CubeButtonPrefab : (GameObject)Resources.Load ( CubeButtonPrefabPath );
		if ( buttonSource != null )
		{
			List<ZALDEFENMap_Button> buttonRecords = EEDBRecord<ZALDEFENMap_Button>.FindAll ( withMapID, "map_id" );
			foreach ( ZALDEFENMap_Button buttonRecord in buttonRecords )
			{
				GameObject cubeButton = (GameObject)Instantiate ( buttonSource );
				if ( cubeButton != null )
				{
					// The record's x and y are taken as positions within w and h, mapped to an
					// offset from the plane centre, with x mirrored. For example, x=75, w=100 and
					// a plane width of 10 give -(0.75-0.5)*10 = -2.5. A zero width or height is
					// replaced by 1.
					float posX = -( buttonRecord.x / ( buttonRecord.w != 0.0f ? buttonRecord.w : 1.0f ) - 0.5f ) * MapPlaneSize.x;
					float posZ = ( buttonRecord.y / ( buttonRecord.h != 0.0f ? buttonRecord.h : 1.0f ) - 0.5f ) * MapPlaneSize.y;

					cubeButton.transform.parent = cubeButtonsAnchor;
					cubeButton.transform.localPosition = new Vector3 ( posX, 0.0f, posZ );
					cubeButton.transform.rotation = Quaternion.identity;
					cubeButton.transform.localScale = Vector3.one;
					cubeButton.name = buttonRecord.title;

					//colliders carry the record id so a raycast hit can be traced back to its button
					Collider[] colliders = cubeButton.GetComponentsInChildren<Collider> ( );
					if ( colliders != null )
					{
						for ( int i = 0; i < colliders.Length; ++i )
						{
							colliders[ i ].name = buttonRecord.id.ToString ( );
						}
					}
				}
			}
		}
	}

	void SetUpThreeSixtyGameObject ( ZALDEFENFeature withFeature )
	{
		currentFeatureRecord = withFeature;
		if ( currentFeatureRecord != null )
		{
			ThreeSixtyGameObject = (GameObject)Instantiate ( ResourceManager.Resources.Prefabs.ThreeSixtyRoom.Load ( ) );
			ThreeSixtyGameObject.GetComponent<GyroControllerBehaviour> ( ).texture = withFeature.GetCachedPhoto360Texture ( false, null );

			Camera roomCamera = ThreeSixtyGameObject.GetComponentInChildren<Camera> ( );
			if ( roomCamera != null )
			{
				// The room camera renders exactly the layers the map camera excludes.
				roomCamera.cullingMask = ~MapCamera.cullingMask;
			}

			NavigationMenuBehaviour nmb = FindObjectOfType ( typeof ( NavigationMenuBehaviour ) ) as NavigationMenuBehaviour;
			if ( nmb != null )
			{
				string featureName = currentFeatureRecord.name;
				// The tab reads "360" when the feature has no name, otherwise "360: " plus the
				// name.
				nmb.SetTabTitle ( 2, string.IsNullOrEmpty ( featureName ) ? "360" : "360: " + featureName, true );
			}

			SwitchThreeSixtyFade ( true );
			// The room stays hidden until Update sees the fade complete and loading finished.
			ThreeSixtyGameObject.SetActive ( false );
			Resources.UnloadUnusedAssets ( );
		}
	}

	void DestroyThreeSixtyGameObject ( )
	{
		if ( ThreeSixtyGameObject != null )
		{
			ThreeSixtyGameObject.SetActive ( false );
			Destroy ( ThreeSixtyGameObject );
			// Clearing the record also stops OnGUI's loading spinner.
			currentFeatureRecord = null;
		}
	}

	/// <summary>
	/// Each switch restarts the fade from the start value of its direction, so reversing mid-fade
	/// makes the overlay jump.
	/// </summary>
	void SwitchThreeSixtyFade ( bool forwards )
	{
		fadingThreeSixtyForwards = forwards;
		fadingThreeSixtyStartTime = Time.realtimeSinceStartup;
	}
}
