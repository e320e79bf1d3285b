/*
 * Runs the whole cube interface as a chain of nested State objects, and each one hands over
 * control by assigning m_parent.state. Setup fetches the cube data and builds a ring of item
 * cubes, a wall of cubes behind it and the camera framing. The intro drops the ring in, idle lets
 * the user spin it and tap a cube, and the transition flies that cube onto the wall. The fold
 * state then lays one page of items onto wall cubes, and the menu sends taps to article, 360,
 * scene or next-page states. The shared scene data lives on CubeBehaviour, so later states depend
 * on setup having filled those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Interface.States.DefaultStates;
using Interface.Core;
using EE.Controllers;
using EE.Extensions;

namespace Interface
{
	/// <summary>
	/// Holds the references and shared scene data that every nested state reads and writes through
	/// its m_parent field; the Unity Start method only builds the UI helpers and hands control to
	/// SetUpState, and from then on the current state carries all behaviour.
	/// </summary>
	public class CubeBehaviour : StateBehaviour
	{
		//editable references
		public GameObject ItemCubePrefab;		//prefab of item cube, usually used to distinguish ui item cube prefab from other cube prefabs, like wall cube.
		/// <summary>
		/// Used for the wall cubes and, through the fallback in InitSceneContent, for item cubes
		/// too; its collider width is measured once during setup and serves as the edge size in all
		/// layout maths.
		/// </summary>
		public GameObject CubePrefab;			//prefab of cube
		/// <summary>
		/// Each fetch in the states is a coroutine from this adapter started on this behaviour, so
		/// it has to be assigned before Start sets SetUpState.
		/// </summary>
		public DataAdapter.IDataAdapter DataAdapter;    //interface for implementing retrieval and storage of cubes, items, documents, objects, everything. Allows us to have many different ways of storing and retrieving content.
		/// <summary>
		/// ArticleState looks up its Heading, ArticleContent and ExternalURL styles in this skin.
		/// </summary>
		public GUISkin Skin;		//skin for GUI elements

		[HideInInspector]
		public List<GameObject> ItemCubeList = new List<GameObject>(); //list of gameobjects that are child of Item Cube Container.
		[HideInInspector]
		public GameObject SelectedCube; //cube that's selected by user.
		[HideInInspector]
		public GameObject WallDestinationCube; //the cube in the wall that the selected cube is moved to.
		[HideInInspector]
		public GameObject WallCubeContainerGameObject; //container for wall cubes.
		[HideInInspector]
		public Rect WallRect;
		[HideInInspector]
		public Vector3 WallCubeCenterPosition;
		[HideInInspector]
		public DataAdapter.iItemData CurrentItemData;
		[HideInInspector]
		public List<DataAdapter.iItemData> ItemDataList = new List<DataAdapter.iItemData>();
		[HideInInspector]
		public List<TransformPositionRotation> OriginalPositions = new List<TransformPositionRotation>();

		[HideInInspector]
		public SoundControllerBehaviour SoundManger;
		[HideInInspector]
		public NavigationMenuBehaviour NavigationMenu;
		[HideInInspector]
		public VignetteDisplayBehaviour VignetteManager;
		[HideInInspector]
		public ItemCubesManagerBehaviour ItemCubesManager; //script in charge of managing rotation, demo game rotation, and moving pausing cubes.
		[HideInInspector]
		public WallCubesManagerBehaviour WallCubesManager;

		/// <summary>
		/// Read by setup and TransitionState: when true, setup paints the wall's shared materials
		/// at once, and TransitionState leaves the right faces unpainted.
		/// </summary>
		private bool AlwaysShowFanInBackground = false;
		[HideInInspector]
		public ParticleSystem ItemCubeParticles; //particle system on front item cube in ui when it gets selected by user.

		/// <summary>
		/// True in a Windows player or in the editor; ArticleState then hides the external link and
		/// video panel entries.
		/// </summary>
		public static bool IsIBarBuild
		{
			get
			{
				return Application.platform == RuntimePlatform.WindowsPlayer
					|| Application.isEditor; //debug purposes
			}
		}
		#region System Methods

		/// <summary>
		/// Instantiates the navigation menu prefab, takes the vignette from the same instance and
		/// sizes it to the menu's active screen rect, and finds the scene's sound controller. Only
		/// then does it set SetUpState, because the later states call into all three.
		/// </summary>
		void Start()
		{
			//set up our UI

			//menu
			var tempNavMenuInstance = Instantiate(ResourceManager.Resources.Prefabs.NavigationMenu.Load()) as GameObject;
			NavigationMenu = tempNavMenuInstance.GetComponent<NavigationMenuBehaviour>();
			NavigationMenu.ShowContainer(true);

			//vignette
			VignetteManager = tempNavMenuInstance.GetComponent<VignetteDisplayBehaviour>();
			VignetteManager.VignetteDisplayRect = NavigationMenu.GetActiveScreenRect();

			SoundManger = GameObject.FindObjectOfType(typeof(SoundControllerBehaviour)) as SoundControllerBehaviour;


			state = new SetUpState(this);
		}

		#endregion

		#region States

		/// <summary>
		/// Sets up the demo. Inits items, sets the initial positions of cubes.
		/// </summary>
		public class SetUpState : State
		{
			private const float DesiredTimeScale = 1f; //time scale for unity animations and time based movements.
			private const bool AllowCubesToMove = false; //whether to allow item cubes to be moved by device movements.
			private const bool AllowShadows = true; //whether to allow blob shadows or not.
			/// <summary>
			/// Setup keeps the wall at least this far beyond the camera's z.
			/// </summary>
			private const float MininumDistanceOfBackWallFromCamera = 80f;
			private const int CubesUnderFloor = 3; //num of wall cubes under floor
			private const float WallOffsetHorizontal = 1f; //gap between wall cubes along horizontal
			private const float WallOffsetVertical = 1f; //gap between wall cubes along vertical
			/// <summary>
			/// The item cube scale and both ring radii are derived from this value, and the tap
			/// particle size is multiplied by it.
			/// </summary>
			private const float ForcedRadiusSize = 10.0f; //forced radius of item cube
			private const float ItemCubesPitch = -25.0f; //camera looking down/up angle
			private const float ItemCubesYOffset = 2.0f; //offset for item cubes from original position (doing this for shadow)
			private const float ShadowCenterOffsetZ = 0.5f; //shadow z offset
			private const float ShadowMovementRateX = 2.0f; //shadow movement along x
			private const float ShadowMovementRateY = 0.0f; //shadow movement along y
			private const float ShadowMovementRateZ = 1.0f; //shadow  movement along z
			private const float ShadowInitialScaleMod = 5.5f; //how much bigger is shadow than item cube
			private const float ShadowScaleRate = 0.5f; //shadow scale stuff

			/// <summary>
			/// Set by fetchItemsComplete and read by InitSceneContent; its count fixes the angle
			/// between ring neighbours.
			/// </summary>
			private List<DataAdapter.iCubeData> m_cubeDataList;
			GuiUtils m_guiUtil = new GuiUtils();
			CubeBehaviour m_parent;
			bool m_sceneContentInitialised;
			/// <summary>
			/// Progress source for the loading bar that OnGUI draws while the cube data fetch runs.
			/// </summary>
			DataAdapter.DataAdapterProgressChecker m_progressChecker;

			public SetUpState(CubeBehaviour parent)
			{
				m_parent = parent;
			}

			/// <summary>
			/// Starts the cube data fetch as a coroutine on the parent; nothing is built until the
			/// callback fires, so meanwhile OnGUI shows the fade, loading bar and spinner.
			/// </summary>
			internal override void Start()
			{
				m_progressChecker = new DataAdapter.DataAdapterProgressChecker(1.0f);
				Action<List<DataAdapter.iCubeData>> completeCallBack = fetchItemsComplete;
				m_parent.StartCoroutine(m_parent.DataAdapter.FetchCubeData(completeCallBack, m_progressChecker));
			}

			/// <summary>
			/// Stores the list before replacing the state, so that End, which builds the scene from
			/// this list, finds it filled.
			/// </summary>
			private void fetchItemsComplete (List<DataAdapter.iCubeData> cubeDataList)
			{
				m_cubeDataList = cubeDataList;
				m_parent.state = new IntroState (m_parent);
			}

			internal override void OnGUI ()
			{
				m_guiUtil.DrawFadeTexture(1.0f);
				m_guiUtil.DrawLoading(m_progressChecker.CurrentProgressPercentage);
				m_guiUtil.DrawSpinner();
			}

			internal override void End ()
			{
				InitSceneContent();
			}

			/// <summary>
			/// Builds everything the later states reuse, in dependency order: item cube ring, tap
			/// particles, camera placement, wall position, wall cubes sized to what the camera
			/// sees, backing plane, optional blob shadows, then theme music and the fade-in. The
			/// camera has to be placed before the wall, because the wall grid comes from casting
			/// the camera's screen corners onto the wall plane.
			/// </summary>
			private void InitSceneContent()
			{
				Time.timeScale = DesiredTimeScale;
				float desiredItemCubeScale = 1.0f;
				// Without a dedicated item cube prefab, item cubes are plain cubes.
				if(m_parent.ItemCubePrefab == null)
				{
					m_parent.ItemCubePrefab = m_parent.CubePrefab;
				}
				
				//get our device's specs
				float deviceScore = DeviceSpecHelper.GetDeviceScore();
				int processorCount = DeviceSpecHelper.GetProcessorCount();
				// Blob shadows need both a device score above DeviceSpecHelper's reference score
				// and more than one processor.
				bool meetsMinSpecsForBlobShadow = deviceScore > DeviceSpecHelper.GetIphone4DeviceScore() && processorCount > 1;

				//calc max diameter of item cubes based off a cube and scale (assume all cubes are same)
				GameObject tempCubeInstance = (GameObject)Instantiate(m_parent.CubePrefab);
				// The throwaway instance is only measured. Unity's Destroy is deferred to the end
				// of the frame, so reading its scale a few lines later still works.
				float cubeEdgeSize = tempCubeInstance.collider.bounds.size.x;
				Destroy(tempCubeInstance);
			
				//init containers
				GameObject itemCubeContainer = new GameObject ("ItemCubeContainer");
				m_parent.WallCubeContainerGameObject = new GameObject ("WallCubeContainer");
				m_parent.WallCubeContainerGameObject.layer = LayerMask.NameToLayer ("InterfaceWall");
			
				//init item cubes
				float fragmentAngle = (360.0f / m_cubeDataList.Count) * Mathf.Deg2Rad;
				float radius = ((cubeEdgeSize * 1.5f) / Mathf.Sin(fragmentAngle));
			
				float forcedRadius = ForcedRadiusSize;
				float gameObjectScale = tempCubeInstance.transform.localScale.x;	//scale of the ui item cube
				float scaleToBaseSizeProportion = gameObjectScale / cubeEdgeSize;	//how much bigger is ui item cube from base cube
				// fragmentAngle is 360 degrees split by the cube count: 6 cubes give 60 degrees,
				// about 1.047 rad. With 6 cubes sin(1.047) is 0.866, so 10 * 0.866 / 1.5 gives
				// about 5.77. With one or two cubes the angle is 2π or π, both at least π, so the
				// sine of π/2, which is 1, is used instead and the result is 6.67.
				float radiusAccountingForScaling = forcedRadius * (Mathf.Sin(fragmentAngle >= Mathf.PI ? Mathf.PI * 0.5f : fragmentAngle) / 1.5f); //figure out proper radius accounting for scale (one or two cubes, whose angle's sine is 0, take the sine of four)
				// The unit cube scale is multiplied by that radius share, so rings with fewer
				// cubes get larger cubes; both branches below then scale it down to 60%.
				float itemCubeScale = scaleToBaseSizeProportion * radiusAccountingForScaling; //calc the new scale we need

				//check if we should use the minimum specs for our jankiness
				bool useMinimalSpecsLayout = DeviceSpecHelper.MeetsMinimumSpecsForLayout();
				// Both branches use the same 0.6 scale and differ only in ring radius: 30 on
				// stronger devices against 10 on minimal-spec ones. That radius later also sets
				// camera distance, wall depth and shadow placement.
				if (!useMinimalSpecsLayout)
				{
					//change cube scale and radius of item cubes for bigger radius (aesthetic purposes)
					desiredItemCubeScale = 0.6f;	
					itemCubeScale *= desiredItemCubeScale;
					radius = forcedRadius * 3.0f;
				}
				else
				{
					//change scale and radius of item cubes for smaller radius (so device can catch of less cubes and so it looks nice for phones)
					desiredItemCubeScale = 0.6f;
					itemCubeScale *= desiredItemCubeScale;
					radius = forcedRadius;
				}

				// The manager is added to the container itself, so moving or tilting the manager
				// moves the whole ring.
				m_parent.ItemCubesManager = itemCubeContainer.AddComponent<ItemCubesManagerBehaviour>();
				m_parent.ItemCubesManager.Radius = radius;

				float pitch = ItemCubesPitch;
				m_parent.ItemCubesManager.SetPitch(pitch);
				m_parent.ItemCubesManager.transform.position += Vector3.up * ItemCubesYOffset; //move some in y so that our shadow planes don't coincide with item cubes

				
				// First OriginalPositions entry, recorded after the pitch and the upward shift, so
				// IntroState restores the container to this raised, tilted pose.
				m_parent.OriginalPositions.Add(new TransformPositionRotation(itemCubeContainer.transform));
			
				//item cube containers
				int i = 0;
				// Spreads the cubes evenly around a circle in the manager's content parent,
				// starting at local (0,0,-radius), the side toward the camera; with 4 cubes and
				// radius 30 the second one sits at (30,0,0). Each cube is named by its cube id,
				// which IdleState later sends to FetchItemsForCube.
				foreach (DataAdapter.iCubeData cubeData in m_cubeDataList)
				{
					//init cube
					GameObject itemCube = (GameObject)Instantiate(m_parent.ItemCubePrefab);
					itemCube.transform.parent = m_parent.ItemCubesManager.ContentParentTransform;
					itemCube.transform.localPosition = new Vector3(Mathf.Sin(i * fragmentAngle), 0, -Mathf.Cos(i * fragmentAngle)) * radius;
					itemCube.transform.rotation = Quaternion.identity;
					itemCube.transform.localScale = Vector3.one * itemCubeScale;
					itemCube.name = cubeData.GetCubeId();
					// IdleState.TouchStart checks this tag to tell a ring cube from empty space.
					itemCube.tag = CustomTags.ItemCube.ToString();
					
					//init content
					Faces faces = itemCube.Faces();
					faces.sharedColor = InterfaceAttributes.BlueColor;
					faces.Front.gameObject.SetContent(cubeData.GetCubeTitle(), cubeData.GetCubeIconTexture());
					
					//add object to arrays
					m_parent.ItemCubeList.Add(itemCube);
					m_parent.OriginalPositions.Add(new TransformPositionRotation(itemCube.transform));
					m_parent.ItemCubesManager.AddItemCube(itemCube);

					i++;
				}

				GameObject itemCubeTapParticleResource = (GameObject)Instantiate(ResourceManager.Resources.Prefabs.ItemCubeTapParticle.Load()); 

				//init item cube tap particle
				m_parent.ItemCubeParticles = itemCubeTapParticleResource.GetComponent<ParticleSystem>();
				// The start size is multiplied by ForcedRadiusSize times the cube scale, so the
				// burst stays in proportion to the item cube.
				m_parent.ItemCubeParticles.startSize *= ForcedRadiusSize * itemCubeScale;
			
				//get dimensions of our camera
				float desiredLandscapeFOV = Camera.main.fieldOfView * Mathf.Deg2Rad; //this needs to be measured in landscape
				
				
				// Converts the camera's vertical field of view into the horizontal one as
				// 2·atan(tan(fov/2)·aspect). For example, 60 degrees at aspect 1.5: tan 30° ≈
				// 0.577, times 1.5 ≈ 0.866, atan ≈ 40.9, so about 81.8 degrees.
				float desiredPortraitFOV = 2.0f * Mathf.Atan(Mathf.Tan(desiredLandscapeFOV * 0.5f) * Camera.main.aspect);
				// The framed area is the ring plus one forced radius on each side; with radius 30
				// that is 80 wide and 42 high.
				float desiredWidth = (radius + forcedRadius) * 2.0f;
				float desiredHeight = (radius + forcedRadius) * 1.05f;
				
				//move camera further back to accomadate for our pitch
				Vector3 cameraOffset = (new Vector3(0.0f, 0.0f, -desiredWidth) * (Mathf.Abs(pitch) / 90.0f));
				// Pushes the camera back by a share of the width proportional to the pitch: 80 *
				// 25/90 ≈ 22.2 units along -z. Theta is then the angle that the edge of the
				// horizontal view makes with the screen plane.
				float cameraTheta = 90.0f - ((desiredPortraitFOV * Mathf.Rad2Deg) / 2.0f); /* 90 - camera.fov/2 = theta */
				float distanceBetweenCenterAndCamera = desiredWidth / 2.0f;
				// Distance at which half the width fills half the horizontal view: with 81.8
				// degrees theta is 49.1, and 40 * tan(49.1°) ≈ 46.2, which already covers the 42
				// needed for the height.
				float distanceFromCenterToCover = distanceBetweenCenterAndCamera * Mathf.Tan(cameraTheta * Mathf.Deg2Rad);

				if (distanceFromCenterToCover < desiredHeight)	//if res is too big, make it cover our content
					distanceFromCenterToCover = desiredHeight;

				// Backs away along the camera's current forward axis, so the result depends on how
				// the camera is rotated in the scene at this point.
				Vector3 newCamPos = cameraOffset + ((-Camera.main.transform.forward) * distanceFromCenterToCover);
				Camera.main.transform.position = newCamPos; //put our camera back further
				// Recorded after the move, so IntroState and TransitionBackState return the camera
				// to this framed pose.
				m_parent.OriginalPositions.Add(new TransformPositionRotation(Camera.main.transform));
			
				//place wall cube container furtherr away to accomodate final cameras back position
				float distanceFromCamera = (Camera.main.transform.position.z) + (MininumDistanceOfBackWallFromCamera);
		
				//make sure our wall gameobject is far enough back
				float totalDistanceBack = radius + (cubeEdgeSize * 1.2f);
				// The wall sits at the camera z plus 80, or further back if the ring radius plus
				// 1.2 edges is larger.
				totalDistanceBack = totalDistanceBack > distanceFromCamera ? totalDistanceBack : distanceFromCamera;
				m_parent.WallCubeContainerGameObject.transform.position = new Vector3 (0.0f,0.0f, totalDistanceBack);
				
				//figure out where the corners of the camera are hitting our wall
				Plane planeOfWall = new Plane(new Vector3(0.0f,0.0f, 1.0f), m_parent.WallCubeContainerGameObject.transform.position);
				Ray topLeftRay = Camera.main.ScreenPointToRay(new Vector3(0.0f,0.0f,0.0f));
				Ray topRightRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width,0.0f,0.0f));
				Ray bottomLeftRay = Camera.main.ScreenPointToRay(new Vector3(0.0f,Screen.height,0.0f));
				Ray bottomRightRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width,Screen.height,0.0f));
			
				float intersectTopLeftDistance;
				float intersectTopRightDistance;
				float intersectBottomLeftDistance;
				float intersectBottomRightDistance;
			
				planeOfWall.Raycast(topLeftRay, out intersectTopLeftDistance);
				planeOfWall.Raycast(topRightRay, out intersectTopRightDistance);
				planeOfWall.Raycast(bottomLeftRay, out intersectBottomLeftDistance);
				planeOfWall.Raycast(bottomRightRay, out intersectBottomRightDistance);
			
				Vector3 topLeftPoint = topLeftRay.GetPoint(intersectTopLeftDistance);
				Vector3 topRightPoint = topRightRay.GetPoint(intersectTopRightDistance);
				Vector3 bottomLeftPoint = bottomLeftRay.GetPoint(intersectBottomLeftDistance);
				Vector3 bottomRightPoint = bottomRightRay.GetPoint(intersectBottomRightDistance);
			
				//get center intersection
				Vector3 centerPoint = (topLeftPoint + topRightPoint + bottomLeftPoint + bottomRightPoint) * 0.25f;
				Vector3 localCenterPoint = m_parent.WallCubeContainerGameObject.transform.InverseTransformPoint(centerPoint);
				
				//get width and height
				float intersectWidth = Mathf.Max(Vector3.Distance(topLeftPoint,topRightPoint),Vector3.Distance(bottomLeftPoint,bottomRightPoint));
				float intersectHeight = Mathf.Max(Vector3.Distance(topLeftPoint,bottomLeftPoint),Vector3.Distance(topRightPoint,bottomRightPoint));
				
				//number of cube wall offsets
				float newTotalWidthOfCubeWallCube = cubeEdgeSize * 1.05f;
				float numOfSidedOffsetCubes = Mathf.Ceil(intersectHeight / cubeEdgeSize);
				float numOfHorizontalOffsetCubes = Mathf.Ceil(intersectWidth / cubeEdgeSize);
				
				//init cube wall.. better to do this estimation than x/y loop creating childs.. could do a combining of mesh after
				Material defaultMaterial = new Material(Shader.Find("Diffuse"));
				
				// Rect in container-local units, shifted left and down by half the grid minus one
				// slot offset and half an edge, and sized to the full grid. Texture slicing and
				// the wall rotations normalise positions against it.
				m_parent.WallRect = new Rect(-(((numOfHorizontalOffsetCubes * 0.5f) + -WallOffsetHorizontal) * newTotalWidthOfCubeWallCube) + localCenterPoint.x - (cubeEdgeSize * 0.5f),
				                             -(((numOfSidedOffsetCubes * 0.5f) + -WallOffsetVertical) * newTotalWidthOfCubeWallCube) + localCenterPoint.y - (cubeEdgeSize * 0.5f), //round up to match orientation of ipad wall cubes.. saving calcs since it wont rotate if this is an 'ipad only' build
				                             numOfHorizontalOffsetCubes * newTotalWidthOfCubeWallCube,
				                             numOfSidedOffsetCubes * newTotalWidthOfCubeWallCube);
				// With animate false no wall cube gets the movement component, so the later
				// lookups for that component find none and skip their calls.
				const bool animate = false;
				
				//calc line wall offsets
				float calcLowestYWall = (-numOfSidedOffsetCubes * 0.5f) + WallOffsetVertical;
				float calcHighestYWall = (numOfSidedOffsetCubes * 0.5f) + WallOffsetVertical;
				float calcLowestXWall = (-numOfHorizontalOffsetCubes * 0.5f) + WallOffsetHorizontal;
				float calcHighestXWall = (numOfHorizontalOffsetCubes * 0.5f) + WallOffsetHorizontal;
				
				// The first CubesUnderFloor rows are skipped: with 8 rows maxYAllowed is 0, so
				// rows -3, -2 and -1 break out of the inner loop and only rows 0 to 4 get cubes.
				// Only rows with y of at least minYAllowed, 1 here, may hold the destination cube.
				float maxYAllowed = calcLowestYWall + CubesUnderFloor;
				float minYAllowed = maxYAllowed + 1;
				float xAllowedOffset = localCenterPoint.x + 1;
				
				for(float y = calcLowestYWall; y < calcHighestYWall; y+=1)
				{
					for(float x = calcLowestXWall; x < calcHighestXWall; x = x + 1)
					{
						if (y < maxYAllowed)
						{
							break;
						}
						//create the cubes
						GameObject cube = Instantiate(m_parent.CubePrefab, Vector3.zero, Quaternion.identity) as GameObject;
						//add script if needed for animation
						if(animate)
						{
							cube.AddComponent<PausedLinearMovementAnimtionBehaviour>();
						}
						//set parents and position accordingly
						cube.transform.parent = m_parent.WallCubeContainerGameObject.transform;
						// Position is the grid slot times the slot width, offset by the visible
						// centre so the grid is centred on what the camera sees.
						cube.transform.localPosition = (new Vector3(x, y, 0.0f) * newTotalWidthOfCubeWallCube) + localCenterPoint;
						
						//defaults
						cube.layer = m_parent.WallCubeContainerGameObject.layer;
						// The faces are moved to the wall layer along with the cube.
						cube.Faces().SetAllLayers(cube.layer);
						
						//init the faces and set whether we want icons or images
						cube.Faces().SharedMaterial = defaultMaterial; //our demo has a shared material saver here.. you want to make sure this is the same texture in the same position every time, so you can only allocate a specific amount of space for content. (Be creative, sprite sheets, etc). This allows us to call flush content and not cause our content to build up over time
						
						// The first cube in build order (lowest row first, left to right) that is
						// above the floor rows and right of the centre offset becomes the
						// destination; later cubes leave it unchanged.
						if(m_parent.WallDestinationCube == null && y >= minYAllowed && x > xAllowedOffset)
						{ 
							m_parent.WallDestinationCube = cube;
						}
						
					}
					
				}
				
				//keep all fan in background 
				if (m_parent.AlwaysShowFanInBackground){
					SetWallCubeTexture();
				}
				
				//set this for the center position to always be fixed
				m_parent.WallCubeCenterPosition = localCenterPoint;
				
				//lets add a backing to the entire wall and make it more 'tech-ey'
				Vector3 backingPosition = new Vector3();
				// The backing is centred horizontally on the wall and raised by the share of rows
				// under the floor; for example, 3 of 8 rows place it 3/8 of the wall height above
				// the rect's bottom.
				backingPosition.x = (m_parent.WallRect.x) + ((m_parent.WallRect.width * 0.5f));
				backingPosition.y = (m_parent.WallRect.y) + (m_parent.WallRect.height * (((CubesUnderFloor * 1.0f) / numOfSidedOffsetCubes))) - (((newTotalWidthOfCubeWallCube - cubeEdgeSize) * 0.0f) * 1.0f);
				// Half an edge behind the wall plane, so it sits behind the cubes.
				backingPosition.z = m_parent.WallCubeContainerGameObject.transform.position.z - (cubeEdgeSize * 0.5f);
				
				GameObject backingPlane = Instantiate(ResourceManager.Resources.Prefabs.FloorPlane.Load()) as GameObject;
				backingPlane.transform.position = backingPosition;
				backingPlane.transform.localScale = Vector3.one * m_parent.WallRect.width;
				// The texture repeats once per column, so its tiling lines up with the cubes.
				backingPlane.renderer.material.mainTextureScale = Vector2.one * numOfHorizontalOffsetCubes;
				
				//add shadow with plane depending on system specs
				bool useBlobForPc = AllowShadows && meetsMinSpecsForBlobShadow;
				// One shadow per stored ring position, parented to a container at the backing
				// plane's height and pulled toward the camera by half the radius. Each
				// CubeBlobShadowController follows its caster's transform with the movement and
				// scale rates set here.
				if (useBlobForPc)
				{
					//create variables for our initial position
					Transform cubeShadowContainer = SetUpShadows(new Vector3(0.0f, 0.0f, radius * -ShadowCenterOffsetZ), pitch, backingPlane.transform.position.y);
					Plane cubeContainerPlane = new Plane(Vector3.up, cubeShadowContainer.position);
					Vector3 contentYDistanceFromCubeContainer = cubeShadowContainer.position - m_parent.ItemCubesManager.ContentParentTransform.position;
					//loop through each gameobject and create duplicate with shadow
					foreach (TransformPositionRotation itemCubePosition in m_parent.ItemCubesManager.ItemCubeLocalPositions)
					{
						if (useBlobForPc && cubeShadowContainer != null)
						{
							GameObject blobShadow = Instantiate(ResourceManager.Resources.Prefabs.CubeShadow.Load()) as GameObject;
							blobShadow.transform.parent = cubeShadowContainer;
							blobShadow.transform.localScale = Vector3.one * itemCubeScale;
							//matches object movement
							CubeBlobShadowController blobShadowController = blobShadow.AddComponent<CubeBlobShadowController>();
							blobShadowController.ShadowCaster = itemCubePosition.transform;
							blobShadowController.MovementOffset = cubeShadowContainer.position;	
							blobShadowController.MovementAffectRate = new Vector3(ShadowMovementRateX, ShadowMovementRateY, ShadowMovementRateZ);
							blobShadowController.InitialScale = blobShadowController.transform.localScale * ShadowInitialScaleMod;
							blobShadowController.ScaleAffectRate = Vector3.one * ShadowScaleRate;
							blobShadowController.StandardShadowFloor = cubeShadowContainer.position.y;
							blobShadowController.StandardShadowMaxHeight = m_parent.ItemCubesManager.ContentParentTransform.position.y;
						}
					}
				}
				// Music and the scene fade-in start only once everything is built.
				m_parent.SoundManger.PlayTheme();
				
				//fade in from scene change
				GameObject screenTransition = Instantiate(ResourceManager.Resources.Prefabs.SceneTransition.Load()) as GameObject; 
				screenTransition.GetComponent<ScreenTransititionBehaviour>().FadeInFromSceneChange();

				m_sceneContentInitialised = true;
				// Lets the device sleep again under system settings; ThreeSixtyState keeps the
				// screen awake while a 360 view is open and restores it the same way.
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			
			/// <summary>
			/// Places the shadow container at the given floor height, with z set to the height gap
			/// divided by cos(pitch), then adds the extra offset. For example, a 10 unit gap with
			/// pitch -25 gives 10 / 0.906 ≈ 11.0.
			/// </summary>
			private Transform SetUpShadows(Vector3 extraOffset, float itemCubesPitch, float withFloorYPos)
			{
				//when scaling back, movements at item cube pitch theta
				GameObject container = new GameObject("CubeShadowContainer");
				float heightOffset = (m_parent.ItemCubesManager.transform.position.y - withFloorYPos);
				float zOffsetToFitItemCubeCircle = (1.0f * (heightOffset / Mathf.Cos(itemCubesPitch * Mathf.Deg2Rad)));
				container.transform.position = (new Vector3(0.0f, withFloorYPos, zOffsetToFitItemCubeCircle) + extraOffset);
				return container.transform;
			}
			
			/// <summary>
			/// Gives each wall cube's shared material one slice of a single texture, so that
			/// together the cubes show one picture. The scale is one cube width over the wall size
			/// (negative, which flips it), and the offset is the face's max corner relative to
			/// WallRect. Each cube then gets its own copy of the material.
			/// </summary>
			private void SetWallCubeTexture()
			{
				Texture2D textureToUse = ResourceManager.Resources.Textures.BlueElteraFan.Load();
				foreach (Transform childTransform in m_parent.WallCubeContainerGameObject.transform)
				{
					PausedLinearMovementAnimtionBehaviour movementScriptForTransform = childTransform.GetComponent<PausedLinearMovementAnimtionBehaviour>();
					if (movementScriptForTransform != null)
					{
						movementScriptForTransform.Stop();
					}
					
					GameObject frontGameObject = childTransform.gameObject.Faces().Front.gameObject;
					Renderer validRenderer = frontGameObject.renderer;
					
					Material sharedMaterial = childTransform.gameObject.Faces().SharedMaterial;
					sharedMaterial.mainTexture = textureToUse;
					
					//scale texture
					sharedMaterial.mainTextureScale = new Vector2(childTransform.collider.bounds.size.x / m_parent.WallRect.width * -1.0f, childTransform.collider.bounds.size.x / m_parent.WallRect.height * -1.0f);
					
					//set offset
					sharedMaterial.mainTextureOffset = new Vector2((validRenderer.bounds.max.x - m_parent.WallRect.x) / m_parent.WallRect.width, (validRenderer.bounds.max.y - m_parent.WallRect.y) / m_parent.WallRect.height);
					
					//re-write material as purely textured
					childTransform.gameObject.Faces().SharedMaterial = new Material(sharedMaterial);
				}
				
			}
		}

		/// <summary>
		/// Drops the item cubes down into place and transitions to IdleState.
		/// </summary>
		public class IntroState : State
		{
			/// <summary>
			/// The drop takes 1.2 s, and the wind sound plays once 20% of it has passed, about 0.24
			/// s in.
			/// </summary>
			private const float ItemCubeDropDuration = 1.2f;
			private const float ItemCubeDropDelay = 0.0f;
			private const DORTANEX.Helper.EaseHelper.EaseType ItemCubeDropEaseMethod = DORTANEX.Helper.EaseHelper.EaseType.EaseOutQuint;
			private const float ItemCubeDropSoundPlayTVal = 0.2f;

			protected CubeBehaviour m_parent;
			private float m_startTime;
			private Vector3 m_origin;
			private Vector3 m_destination;
			private List<TransformPositionRotation> m_originalDirections = new List<TransformPositionRotation>();
			private bool m_soundNotPlayed = true;
			
			public IntroState(CubeBehaviour parent)
			{
				m_parent = parent;
			}
			
			/// <summary>
			/// Restores and reactivates every recorded transform, so a return from
			/// TransitionBackState puts the ring, each item cube (including the one parked off
			/// screen) and the camera back in their setup poses. It also restarts any wall cube
			/// idle movement.
			/// </summary>
			internal override void Start()
			{
				m_parent.VignetteManager.StartDisplay(true);
				foreach(TransformPositionRotation pos in m_parent.OriginalPositions)
				{
					pos.transform.gameObject.SetActive(true);
					pos.transform.position = pos.position;
					pos.transform.rotation = pos.rotation;
					pos.transform.localScale = pos.scale;
				}

				foreach (Transform child in m_parent.WallCubeContainerGameObject.transform)
				{
					PausedLinearMovementAnimtionBehaviour movementScriptForTransform = child.GetComponent<PausedLinearMovementAnimtionBehaviour>();
					if (movementScriptForTransform != null)
					{
						movementScriptForTransform.StartIdle();
					}
				}

				//set ui dest
				m_destination = m_parent.ItemCubesManager.transform.position;
				
				//put up
				m_parent.ItemCubesManager.Stop();
				// The destination was read before this lift, so it is the restored resting
				// position; ring motion is stopped during the drop, and IdleState restarts it with
				// StartSineIdle.
				m_parent.ItemCubesManager.transform.position += Vector3.up * 60f;
				m_origin = m_parent.ItemCubesManager.transform.position;

				m_startTime = Time.time;
				Resources.UnloadUnusedAssets();
			}
			
			/// <summary>
			/// t is clamped to 0..1 and eased, so the ring lands exactly on the destination at 1.2
			/// s; the switch to IdleState happens in the same frame that sets the final position.
			/// </summary>
			internal override void Update()
			{
				float timeDifference = Time.time - m_startTime;
				float tValue = Mathf.Clamp01(timeDifference / ItemCubeDropDuration);
				float easedOutValue = DORTANEX.Helper.EaseHelper.Lerp(tValue, ItemCubeDropEaseMethod);
				
				//drop down
				m_parent.ItemCubesManager.transform.position = DORTANEX.Helper.VectorHelper.LerpVector3(m_origin, m_destination, easedOutValue);

				//sound when dropped down
				if (m_soundNotPlayed && tValue > ItemCubeDropSoundPlayTVal)
				{
					m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Wind);
					m_soundNotPlayed = false;
				}
				
				//move on
				if (tValue >=1.0f)
				{
					m_parent.state = new IdleState (m_parent);
				}
			}
			
		}

		/// <summary>
		/// State that has the user waiting and engage with the demo (turn the world, click button when tapped)
		/// </summary>
		public class IdleState : State
		{
			private GuiUtils m_guiUtil = new GuiUtils();
			/// <summary>
			/// Damping and caps for the free spin; a tap selects only while the absolute spin speed
			/// is below 0.1.
			/// </summary>
			private const float RotationDampRate = 0.2f;
			private const float ProportionalDampFactor = 0.02f;
			private const float MinProportionalSpeed = 0f;
			private const float MaxRotationSpeed = 0.35f;
			private const float TapRotSpeedThreshold = 0.1f;
			private CubeBehaviour m_parent;
			private float m_rotationSpeed;
			private bool m_allowedToRotate;
			private float m_deltaModifier;
			/// <summary>
			/// True when the drag started on a near ring cube or on empty space; a drag that starts
			/// on a far cube reverses the direction.
			/// </summary>
			private bool m_rotForwards;
			/// <summary>
			/// Set while an item fetch runs; it blocks touch handling and repeated fetches, and
			/// makes OnGUI draw progress.
			/// </summary>
			private bool m_IsAttemptingToLoadMenu;
			private DataAdapter.DataAdapterProgressChecker m_progressChecker;

			public IdleState(CubeBehaviour parent)
			{
				m_parent = parent;
			}
			
			/// <summary>
			/// Turns horizontal drag pixels into radians, so a drag across half the screen width
			/// maps to 90 degrees; on a 1024 px wide screen the factor is 1.5708 * 2 / 1024 ≈
			/// 0.00307 rad per pixel.
			/// </summary>
			internal override void Start()
			{
				m_deltaModifier = 90.0f * Mathf.Deg2Rad * (2.0f / Screen.width);
				m_parent.ItemCubesManager.ResetYaw();
				m_parent.ItemCubesManager.StartSineIdle();
				m_parent.SoundManger.SetItemCubePitch(1.0f);
				m_parent.SoundManger.PlayItemCubeAudio();
				m_progressChecker = new DataAdapter.DataAdapterProgressChecker(1.0f);
			}
			
			/// <summary>
			/// Stops ring motion and the ring hum before a later state starts moving the cubes.
			/// </summary>
			internal override void End()
			{
				//stop item cube movement and audio
				m_parent.ItemCubesManager.Stop();
				m_parent.SoundManger.StopItemCubeAudio();
			}
			
			internal override void OnGUI ()
			{
				if (m_IsAttemptingToLoadMenu)
				{
					m_guiUtil.DrawLoading(m_progressChecker.CurrentProgressPercentage);
					m_guiUtil.DrawSpinner();
				}
			}
			
			/// <summary>
			/// While a finger is down the speed comes straight from the drag. After release it
			/// decays toward zero by (0.2 + 2% of |speed|) per second and is clamped to ±0.35; for
			/// example, a speed of 0.3 at 60 fps drops by about 0.016 * 0.206 ≈ 0.0033 per frame.
			/// </summary>
			internal override void Update()
			{
				if (!m_IsAttemptingToLoadMenu)
				{
					GetTouches();
				}
				
				if(!m_allowedToRotate)
				{
					float proportionalSpeed = Mathf.Max(MinProportionalSpeed, Mathf.Abs (m_rotationSpeed)) * ProportionalDampFactor;
					m_rotationSpeed = Mathf.MoveTowards(m_rotationSpeed, 0, Time.deltaTime * (RotationDampRate + proportionalSpeed));
					m_rotationSpeed = Mathf.Clamp(m_rotationSpeed, -MaxRotationSpeed, MaxRotationSpeed);
				}
				
				if(m_rotationSpeed != 0.0f)
				{
					// The signed speed is applied each frame as yaw in degrees, and the hum pitch
					// rises or falls with it around 1.0.
					float finalRotation = ((m_rotForwards) ? m_rotationSpeed : -m_rotationSpeed);
					m_parent.ItemCubesManager.IncrementYaw( finalRotation * Mathf.Rad2Deg);
					m_parent.SoundManger.SetItemCubePitch(1.0f + finalRotation);
				}
			}
			
			/// <summary>
			/// Compares the cube's z with the content parent's z: cubes nearer the camera (smaller
			/// z) keep the drag direction and cubes on the far side flip it, because dragging the
			/// far side of a ring turns it the other way.
			/// </summary>
			protected override void TouchStart (Vector3 touchPosition)
			{
				GameObject gameObject = GameObjectForMousePosition(touchPosition);
				bool isItemCube = gameObject != null && gameObject.tag == CustomTags.ItemCube.ToString();
				if (isItemCube)
				{
					m_rotForwards = gameObject.transform.position.z < m_parent.ItemCubesManager.ContentParentTransform.transform.position.z;
					m_allowedToRotate = true;
				}
				else
				{
					m_rotForwards = true;
					m_allowedToRotate = true;
				}
			}
			protected override void TouchMove (Vector3 touchPosition, Vector3 touchDelta)
			{
				if (m_allowedToRotate)
				{
					// Overwrites rather than adds, so the speed reflects only the latest drag
					// delta; it is not clamped while the finger is down.
					m_rotationSpeed = touchDelta.x * m_deltaModifier;
				}
			}
			
			protected override void TouchEnd (Vector3 touchPosition, Vector3 touchDelta)
			{
				m_allowedToRotate = false;
			}
			
			protected override void TouchTap (Vector3 touchPosition, GameObject tappedGameObject)
			{
				
				// Selection needs all three conditions: the object is a ring cube, it is on the
				// near half of the ring (z below its parent's z), and the ring is almost still.
				if (m_parent.ItemCubeList.Contains(tappedGameObject) && tappedGameObject.transform.position.z < tappedGameObject.transform.parent.position.z && Mathf.Abs(m_rotationSpeed) < TapRotSpeedThreshold)
				{
					m_parent.SelectedCube = tappedGameObject;
					m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
					//grab instance and set to pos of selected cube, also parent of cube
					//and fire
					m_parent.ItemCubeParticles.transform.position = m_parent.SelectedCube.transform.position;
					// Parenting the particles to the cube keeps the burst on it while
					// TransitionState flies it to the wall.
					m_parent.ItemCubeParticles.transform.parent = m_parent.SelectedCube.transform;
					m_parent.ItemCubeParticles.Play(true);
					
					AttemptToLoadItems();
				}
			}

			/// <summary>
			/// Only one fetch runs at a time; the fetched list goes to fetchItemsComplete.
			/// </summary>
			private void AttemptToLoadItems()
			{
				if (!m_IsAttemptingToLoadMenu)
				{
					m_IsAttemptingToLoadMenu = true;
					Action<List<DataAdapter.iItemData>> completeCallBack = fetchItemsComplete;
					m_parent.StartCoroutine(m_parent.DataAdapter.FetchItemsForCube(m_parent.SelectedCube.name, completeCallBack));
				}
			}

			/// <summary>
			/// An empty or null result clears the loading flag, so the user can spin and tap again;
			/// otherwise the list stays on the parent for TransitionState and FoldState.
			/// </summary>
			private void fetchItemsComplete(List<DataAdapter.iItemData> itemData)
			{
				m_parent.ItemDataList = itemData;
				if (itemData != null && itemData.Count >0)
				{
					m_parent.state = new TransitionState(m_parent);
				}
				else
				{
					m_IsAttemptingToLoadMenu = false;
				}
			}
		}

		/// <summary>
		/// Transfers the selected cube from the item cube container to the content wall behind it. Then transfers to FoldState.
		/// </summary>
		public class TransitionState : State
		{
			/// <summary>
			/// Timeline in seconds from Start: the selected cube turns from 0.5 to 1.0 and moves
			/// and scales from 1.0 to 1.8. The other ring cubes rise from 0 to 2, the camera moves
			/// and turns from 1 to 2, and the wall turns from 0 to 1. Everything is done at 2 s.
			/// </summary>
			private const float SelCubeMovementDuration = 0.8f;
			private const float SelCubeMovementDelay = 1.0f;
			private const float SelCubeRotationDuration = 0.5f;
			private const float SelCubeRotationDelay = 0.5f;
			private const float SelCubeScaleDuration = 0.8f;
			private const float SelCubeScaleDelay = 1.0f;
			private const float ItemCubeMovementDuration = 2.0f;
			private const float ItemCubeMovementDelay = 0.0f;
			private const float CamMovementDuration = 1.0f;
			private const float CamMovementDelay = 1.0f;
			private const float CamRotationDuration = 1.0f;
			private const float CamRotationDelay = 1.0f;
			private const float WallCubeRotationDuration = 1.0f;
			private const float WallCubeRotationDelay = 0.0f;
			
			/// <summary>
			/// Non-selected ring cubes climb this many units per second while their t is strictly
			/// between 0 and 1, about 100 units over the 2 s.
			/// </summary>
			private const float ItemCubeMovementSpeed = 50f;
			/// <summary>
			/// Camera end position relative to the destination cube; the InterfaceAttributes.IsPad
			/// flag picks the larger offset.
			/// </summary>
			private Vector3 CamDesiredPositionOffset = InterfaceAttributes.IsPad ? new Vector3(-16.0f, 12.5f, -35.25f) : new Vector3(-11.0f, 6.5f, -26f);

			protected CubeBehaviour m_parent;
			private Transform m_destinationWallCubeTransform;
			private Vector3 m_movementDirection;
			private Vector3 m_initialSelCubePosition;
			private Vector3 m_desiredSelCubePosition;
			private Quaternion m_initialSelCubeRotation;
			private Quaternion m_desiredSelCubeRotation;
			private Vector3 m_initialSelCubeScale;
			private Vector3 m_desiredSelCubeScale;
			private Vector3 m_cameraInitialPosition;
			private Vector3 m_cameraDesiredPosition;
			private Quaternion m_cameraInitialRotation;
			private Quaternion m_cameraDesiredRotation;
			private float m_transitionStartTime;
			private bool m_startedPreparingMenuContent = false;
			DataAdapter.DataAdapterProgressChecker m_ItemDataProgressChecker;
			GuiUtils m_guiUtils;

			public TransitionState(CubeBehaviour parent)
			{
				m_parent = parent;
			}
			
			/// <summary>
			/// Captures the start and end values for every lerp. The cube's end rotation points its
			/// forward down, and its end scale copies the wall cube's so it fits the slot. The wall
			/// is textured before the first Update.
			/// </summary>
			internal override void Start()
			{
				m_parent.VignetteManager.StopDisplay(false);
				// This has to come first, because the target position, target scale and movement
				// direction all read this transform.
				m_destinationWallCubeTransform = getDestinationWallCubeTransform();
				m_initialSelCubePosition = m_parent.SelectedCube.transform.position;
				m_desiredSelCubePosition = m_destinationWallCubeTransform.position;
				m_initialSelCubeRotation = m_parent.SelectedCube.transform.rotation;
				m_desiredSelCubeRotation = Quaternion.LookRotation(Vector3.down, Vector3.up);
				m_initialSelCubeScale = m_parent.SelectedCube.transform.localScale;
				m_desiredSelCubeScale = m_destinationWallCubeTransform.localScale;
				m_cameraInitialPosition = Camera.main.transform.position;
				m_cameraInitialRotation = Camera.main.transform.rotation;
				m_cameraDesiredRotation = Quaternion.identity;
				m_movementDirection = (m_destinationWallCubeTransform.position - m_parent.SelectedCube.transform.position).normalized;
				SetWallCubeTexture();
				m_transitionStartTime = Time.time;

				m_ItemDataProgressChecker = new DataAdapter.DataAdapterProgressChecker(1.0f);
				m_guiUtils = new GuiUtils();

				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Swoosh);
			}
			
			/// <summary>
			/// Re-reads the destination each frame, because RotateWallCubes moves that wall cube
			/// while the selected cube travels toward it.
			/// </summary>
			internal override void Update()
			{
				m_desiredSelCubePosition = m_destinationWallCubeTransform.position;
				m_cameraDesiredPosition = m_desiredSelCubePosition + CamDesiredPositionOffset;
				float timeDiff = Time.time - m_transitionStartTime;
				float selCubeMovementTValue = Mathf.Clamp01((timeDiff - SelCubeMovementDelay) / SelCubeMovementDuration);
				float selCubeRotationTValue = Mathf.Clamp01((timeDiff - SelCubeRotationDelay) / SelCubeRotationDuration);
				float selCubeScaleTValue = Mathf.Clamp01((timeDiff - SelCubeScaleDelay) / SelCubeScaleDuration);
				float itemCubeMovementTValue = Mathf.Clamp01(timeDiff / ItemCubeMovementDuration);
				float camMovementTValue = Mathf.Clamp01((timeDiff - CamMovementDelay) / CamMovementDuration);
				float camRotationTValue = Mathf.Clamp01((timeDiff - CamRotationDelay) / CamRotationDuration);
				float wallCubeRotationTValue = Mathf.Clamp01(timeDiff / WallCubeRotationDuration);
				
				foreach (GameObject itemCube in m_parent.ItemCubeList)
				{
					if (itemCube != null)
					{
						if (itemCube == m_parent.SelectedCube)
						{
							itemCube.transform.rotation = Quaternion.Lerp(m_initialSelCubeRotation, m_desiredSelCubeRotation, selCubeRotationTValue);
							itemCube.transform.position = Vector3.Lerp(m_initialSelCubePosition, m_desiredSelCubePosition, selCubeMovementTValue);
							if (itemCube.transform.localScale != m_desiredSelCubeScale)
							{
								itemCube.transform.localScale = Vector3.Lerp(m_initialSelCubeScale, m_desiredSelCubeScale, selCubeScaleTValue);
							}	
						}
						else if (itemCubeMovementTValue < 1.0f && itemCubeMovementTValue > 0.0f)
						{
							itemCube.transform.position += Vector3.up * ItemCubeMovementSpeed * Time.deltaTime;
						}
					}
				}
				
				Camera.main.transform.position = Vector3.Lerp(m_cameraInitialPosition, m_cameraDesiredPosition, camMovementTValue);
				Camera.main.transform.rotation = Quaternion.Lerp(m_cameraInitialRotation, m_cameraDesiredRotation, camRotationTValue);
				RotateWallCubes(wallCubeRotationTValue);
				
				// Item preparation starts only when every timeline has finished, and the flag
				// keeps it to one coroutine; its callback moves on to FoldState.
				if (selCubeMovementTValue >= 1.0f && selCubeRotationTValue >= 1.0f && selCubeScaleTValue >= 1.0f && camMovementTValue >= 1.0f && camRotationTValue >= 1.0f && itemCubeMovementTValue >= 1.0f && wallCubeRotationTValue >= 1.0f)
				{
					if(!m_startedPreparingMenuContent)
					{
						m_parent.StartCoroutine(m_parent.DataAdapter.PrepareItemData(m_parent.ItemDataList, OnPreparingMenuItemsComplete, m_ItemDataProgressChecker));
						m_startedPreparingMenuContent = true;
					}

				}
			}

			/// <summary>
			/// Clears the wall texture slice from the selected cube's bottom face and makes sure
			/// the destination wall cube is active.
			/// </summary>
			internal override void End()
			{
				m_parent.SelectedCube.Faces().Bottom.renderer.material.mainTexture = null;
				m_parent.SelectedCube.Faces().Bottom.renderer.material.color = InterfaceAttributes.BlueColor;
				
				//set next wallcube as non animated
				m_destinationWallCubeTransform.gameObject.SetActive(true);
			}

			internal override void OnGUI ()
			{
				if (m_startedPreparingMenuContent)
				{
					m_guiUtils.DrawSpinner();
				}
			}

			
			private void OnPreparingMenuItemsComplete(List<DataAdapter.iItemData> data)
			{
				m_parent.state = new FoldState(m_parent);
			}
			
			/// <summary>
			/// Renames and untags every wall cube, then gives each right face its slice of one
			/// texture spread over WallRect, using the same scale and offset rule as setup. The
			/// selected cube's bottom face copies the destination cube's slice, so it blends in
			/// once it lands.
			/// </summary>
			private void SetWallCubeTexture()
			{
				Texture2D textureToUse = ResourceManager.Resources.Textures.BlueElteraFan.Load();
				foreach (Transform childTransform in m_parent.WallCubeContainerGameObject.transform)
				{
					//change name
					childTransform.name = "WallCube";
					childTransform.tag = "Untagged";
					
					//stop animation on them
					PausedLinearMovementAnimtionBehaviour movementScriptForTransform = childTransform.GetComponent<PausedLinearMovementAnimtionBehaviour>();
					if (movementScriptForTransform != null)
					{
						movementScriptForTransform.Stop();
					}
					
					//color them to our blank color in right faces
					GameObject rightGameObject = childTransform.gameObject.Faces().Right.gameObject;
					Renderer validRenderer = rightGameObject.renderer;
					
					if (!m_parent.AlwaysShowFanInBackground)
					{
						Material validMaterial = validRenderer.material;
						validMaterial.mainTexture = textureToUse;
						
						//scale texture
						validMaterial.mainTextureScale = new Vector2(childTransform.collider.bounds.size.x / m_parent.WallRect.width * -1.0f, childTransform.collider.bounds.size.x / m_parent.WallRect.height * -1.0f);
						
						//set offset
						validMaterial.mainTextureOffset = new Vector2((validRenderer.bounds.max.x - m_parent.WallRect.x) / m_parent.WallRect.width, (validRenderer.bounds.max.y - m_parent.WallRect.y) / m_parent.WallRect.height);
					}
					
					//texture the selected cube's bottom face to match the destination wallcube
					if(childTransform.gameObject == m_destinationWallCubeTransform.gameObject)
					{
						GameObject bottomGameObject = m_parent.SelectedCube.Faces().Bottom.gameObject;
						Renderer destinationRenderer = bottomGameObject.renderer;
						destinationRenderer.material.color = InterfaceAttributes.WhiteColor;
						destinationRenderer.material.mainTexture = textureToUse;
						destinationRenderer.material.mainTextureScale = validRenderer.material.mainTextureScale;
						destinationRenderer.material.mainTextureOffset = validRenderer.material.mainTextureOffset;
					}
				}
			}
			
			/// <summary>
			/// Pulls each cube's local z to zero, fully once t passes 1/3. It swings the cube's
			/// forward from +z toward +x, delayed by its place across the wall: the lerp factor is
			/// 2t minus its normalised x, clamped to 0..1 by Vector3.Lerp. A cube in the middle
			/// (0.5) starts at t 0.25 and finishes at 0.75, so the wall turns as a wave from left
			/// to right.
			/// </summary>
			private void RotateWallCubes(float t)
			{
				//animate dest wallcube offset and rotation
				foreach (Transform childTransform in m_parent.WallCubeContainerGameObject.transform)
				{
					//move towards if not there yet
					childTransform.localPosition = Vector3.Lerp(childTransform.localPosition, new Vector3(childTransform.localPosition.x, childTransform.localPosition.y, 0.0f), t * 3);
					
					//rotation lerp
					//uv of plane
					float destScaleX = (childTransform.localPosition.x - m_parent.WallRect.x) / m_parent.WallRect.width;
					
					//move towards offset direction
					childTransform.forward = Vector3.Lerp(Vector3.forward, Vector3.right, (t * 2.0f) - destScaleX);
				}
			}
			
			/// <summary>
			/// Uses the cube picked during setup if there is one. Otherwise it casts downward from
			/// one unit above the wall centre, moving one unit right after each miss, and returns
			/// null once the offset passes 10, after eleven tries.
			/// </summary>
			private Transform getDestinationWallCubeTransform()
			{
				if (m_parent.WallDestinationCube == null)
				{
					RaycastHit hit;
					float startingOffset = 0.0f; //apparently some floating point error gets introduced through cubes that are rotated near x. Given that we are offsetting the cube slightly forward it shouldn't matter.
					Vector3 raycastPosition = m_parent.WallCubeCenterPosition + new Vector3(0, 1, 0);
					Vector3 camPos = m_parent.WallCubeCenterPosition;
					Vector3 dirVector = camPos - raycastPosition;
					
					while (!Physics.Raycast(new Ray(raycastPosition + Vector3.right * startingOffset, dirVector), out hit, Mathf.Infinity, 1 << m_parent.WallCubeContainerGameObject.layer))
					{
						startingOffset++;
						if (startingOffset > 10)
						{
							Debug.LogWarning("Failed To Find Destination Wall Cube");
							return null;
						}
					}
					m_parent.WallDestinationCube = hit.collider.gameObject;
				}
				
				return m_parent.WallDestinationCube.transform;
			}
		}

		/// <summary>
		/// State that sets the content of the wall cubes for the current page of items and unfolds them.
		/// </summary>
		public class FoldState : State
		{
			/// <summary>
			/// Multiplied by the frame time to give each cube's turn per frame in Update.
			/// </summary>
			private const float ROTATION_SPEED = 2f;

			private CubeBehaviour m_parent;
			/// <summary>
			/// Grid size; Start lowers it to 2 by 3 when InterfaceAttributes.IsPad is false, so
			/// ElementsPerFace is 12 or 6.
			/// </summary>
			private int NumOfRows = 3;
			private int NumOfCols = 4;
			private int m_startingIndex;
			List<DataAdapter.iItemData> m_dataList;
			/// <summary>
			/// Cubes filled for this page, each stored with the inverse of its rotation at fill
			/// time; Update measures the spin against it, and End uses it to set the final facing.
			/// </summary>
			private List<TransformPositionRotation> m_itemCubeList = new List<TransformPositionRotation>();
			private RaycastHit m_hit;
			private GameObject m_moreCubeGameObject;
			/// <summary>
			/// Static, so MenuState can ask for the next page as PageIndex + 1 and the value
			/// survives between FoldState instances.
			/// </summary>
			public static int PageIndex = 0;
			int ElementsPerFace { get { return NumOfCols * NumOfRows; } }
			
			/// <summary>
			/// The single-argument constructor always starts from the first page.
			/// </summary>
			public FoldState(CubeBehaviour parent)
			{
				m_parent = parent;
				PageIndex=0;
			}
			
			public FoldState(CubeBehaviour parent, int pageIndex)
			{
				m_parent = parent;
				PageIndex = pageIndex;
			}
			
			internal override void Start()
			{
				bool isipad = InterfaceAttributes.IsPad;
				if (!isipad)
				{
					NumOfRows = 2;
					NumOfCols = 3;
				}
				
				// Each page after the first starts one item earlier per page, because the last
				// slot of a full page shows MORE instead of an item. With 12 per face, page 1
				// gives m_startingIndex 12 and an actual start of 12 - 1 = 11, and page 2 gives 24
				// - 2 = 22, so each page advances by 11 items.
				m_startingIndex = PageIndex * ElementsPerFace;

				Debug.Log ("fold state page index: " + PageIndex + " start " + m_startingIndex + " amount: " + (m_parent.ItemDataList.Count - m_startingIndex));
				bool resetPageIndex = false;
				// This equals fewer than one item left after the actual start, Count - (start -
				// PageIndex) < 1; in that case paging wraps to the first page. For example, 20
				// items on page 2: 20 - 24 = -4, which is below -1, so it resets.
				if (m_parent.ItemDataList.Count - m_startingIndex < 1 - PageIndex)
				{
					Debug.Log("reset: ");
					m_startingIndex = PageIndex = 0;
					resetPageIndex = true;
				}
				
				int actualStartingRange = Mathf.Clamp(m_startingIndex - m_startingIndex/(ElementsPerFace), /*to min*/ 0, 99999);
				// The count is the number of items left from the actual start, capped at one face:
				// 20 items on page 1 give 20 + 1 - 12 = 9.
				int actualNumOfElements = Mathf.Clamp(m_parent.ItemDataList.Count + PageIndex - m_startingIndex , /*to min*/0, ElementsPerFace /*to max*/);
				Debug.Log("element per face " +ElementsPerFace + " Start: " +m_startingIndex + " total: " + m_parent.ItemDataList.Count + " start: " + actualStartingRange + " count: " + actualNumOfElements );
				m_dataList = m_parent.ItemDataList.GetRange(actualStartingRange, actualNumOfElements);
				m_parent.SelectedCube.SetActive(true);
				
				//grab initial pos and scale using wallcube
				float wallCubeSizeX = m_parent.WallDestinationCube.collider.bounds.size.x * 1.1f;
				Vector3 initialPos = m_parent.WallDestinationCube.transform.position
					+ (Vector3.left * wallCubeSizeX * (NumOfCols - 1))
						+ (Vector3.up * wallCubeSizeX);

				m_parent.SelectedCube.SetActive(false);
				// A later page forces the full grid, blank cubes included, and both position
				// shifts below.
				bool ableToShowMultipe = PageIndex > 0;
				bool hasHitSelectedCubeMax = m_parent.ItemDataList.Count > ElementsPerFace;
				// More than half a row (integer division, so 2 on a 4-wide grid) moves the start
				// one slot further left; more than a full row also moves it up one slot, but only
				// when IsPad is true.
				bool dontShowFirst = (ableToShowMultipe || m_dataList.Count > (NumOfCols / 2));
				bool dontShowLast = ableToShowMultipe || m_dataList.Count > NumOfCols;
				
				if (dontShowFirst)
				{
					initialPos += Vector3.left * wallCubeSizeX;
				}
				
				if (dontShowLast && InterfaceAttributes.IsPad)
				{
					initialPos += Vector3.up * wallCubeSizeX;
				}
				
				int dataIterator = 0;
				// On the first page the grid shrinks to fit the data: 5 items on a 4 by 3 face
				// give min(5/4 + 1, 3) = 2 rows and 4 columns, and the inner loop stops after the
				// fifth item. Later pages fill every slot.
				int rows = (ableToShowMultipe)? NumOfRows :  Mathf.Min(m_dataList.Count / NumOfCols + 1, NumOfRows);
				int cols = (ableToShowMultipe)? NumOfCols : Mathf.Min(m_dataList.Count, NumOfCols);
				
				for (int rowIterator = 0; rowIterator < rows; rowIterator++)
				{
					for (int colIterator = 0; colIterator < cols && (ableToShowMultipe || dataIterator < m_dataList.Count); dataIterator++, colIterator++)
					{
						//setting last one to more if max
						bool cubeHasData = dataIterator < m_dataList.Count;
						
						// When there are more items than one face holds, the last slot (index
						// ElementsPerFace - 1) is left blank for MORE.
						if (hasHitSelectedCubeMax && cubeHasData)
						{
							cubeHasData = dataIterator != (ElementsPerFace - 1);
						}
						
						string titleText = (cubeHasData) ? m_dataList[dataIterator].GetItemTitle() : string.Empty;
						string idText = (cubeHasData) ? m_dataList[dataIterator].GetItemId() : string.Empty;
						// Empty slots are tagged Untagged, so MenuState ignores taps on them.
						string dataTag = (cubeHasData) ? m_dataList[dataIterator].GetItemDataType().ToString() : CustomTags.Untagged.ToString();
						Texture2D iconTexture = (cubeHasData) ? m_dataList[dataIterator].GetItemIconTexture() : null;
						// Every column uses the same start point. setCubeContent hides the cube it
						// hits, and Unity raycasts skip inactive colliders, so the next ray along
						// +x reaches the next cube in the row.
						setCubeContent(initialPos, Vector3.right, idText, titleText, dataTag, iconTexture);
					}
					
					//next row
					initialPos += Vector3.down * wallCubeSizeX;
					
				}
				if (hasHitSelectedCubeMax)
				{
					// The MORE cube is set up only while this instance has none yet.
					bool initialize = m_moreCubeGameObject == null;
					if (initialize)
					{
						
						// On a full page the last filled slot becomes MORE. Otherwise a leftward
						// ray from one slot right of the selected cube's position picks the first
						// active wall cube it meets, which is added to the list.
						if (m_itemCubeList.Count == ElementsPerFace)
						{
							m_moreCubeGameObject =m_itemCubeList[m_itemCubeList.Count - 1].transform.gameObject;
						}
						else
						{
							//create instance of "more"
							m_parent.SelectedCube.SetActive(true);
							Physics.Raycast(new Ray(m_parent.SelectedCube.transform.position + (Vector3.right * wallCubeSizeX), Vector3.left), out m_hit, Mathf.Infinity, 1 << m_parent.WallCubeContainerGameObject.layer);
							m_itemCubeList.Add (new TransformPositionRotation((m_moreCubeGameObject= m_hit.collider.gameObject).transform));
							m_parent.SelectedCube.SetActive(false);
						}
						
						if (m_moreCubeGameObject != null)
						{
							GameObject frontGameObject = m_moreCubeGameObject.Faces().Front.gameObject;
							frontGameObject.renderer.material.color = InterfaceAttributes.BlueColor;
							frontGameObject.SetContent("MORE", ResourceManager.Resources.Textures.MoreArrow.Load(), true);
						}
					}
				}
				
				
				// Shows every filled cube again now that all the raycasts are done.
				foreach(TransformPositionRotation po in m_itemCubeList)
				{
					po.transform.gameObject.SetActive(true);
				}

				// On later pages, or after a wrap, MORE is removed from the list, so Update
				// neither turns it nor lets it trigger the menu.
				if (PageIndex > 0 || resetPageIndex)
				{
					if (m_moreCubeGameObject != null)
					{
						m_itemCubeList.Remove(m_itemCubeList.Find(u=> u.transform == m_moreCubeGameObject.transform));
					}
				}
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Wind);
				Debug.Log ("end page index: " + PageIndex);
			}
			
			/// <summary>
			/// Takes the first active wall cube along the ray and names it by item id and tags it
			/// by data type, which MenuState reads. It writes the title and icon onto the face that
			/// GetFaceToLeft returns and records the cube with its inverse rotation. Finally it
			/// hides the cube so the next ray passes through it.
			/// </summary>
			private GameObject setCubeContent(Vector3 position, Vector3 direction, string withDataId, string withDataTitle, string withDataTag, Texture2D withDataTex)
			{
				Physics.Raycast(new Ray(position, direction), out m_hit, Mathf.Infinity, 1 << m_parent.WallCubeContainerGameObject.layer);
				m_hit.collider.gameObject.name = withDataId;
				m_hit.collider.gameObject.tag = withDataTag;
				
				//set content on the colliders left face
				GameObject leftFaceGameObject = m_hit.collider.gameObject.Faces().GetFaceToLeft();
				leftFaceGameObject.renderer.material.color = InterfaceAttributes.BlueColor;
				leftFaceGameObject.renderer.material.mainTexture = null;
				leftFaceGameObject.SetContent(withDataTitle, withDataTex, false);
				
				m_itemCubeList.Add(new TransformPositionRotation(m_hit.collider.transform, Vector3.one, Quaternion.Inverse(m_hit.collider.transform.rotation)));
				//hide it
				m_hit.collider.gameObject.SetActive(false);
				return m_hit.collider.gameObject;
			}
			
			/// <summary>
			/// Same as the overload above, but reads the item from m_dataList at the index equal to
			/// the number of cubes already listed.
			/// </summary>
			private GameObject setCubeContent(Vector3 position, Vector3 direction)
			{
				Physics.Raycast(new Ray(position, direction), out m_hit, Mathf.Infinity, 1 << m_parent.WallCubeContainerGameObject.layer);
				m_hit.collider.gameObject.name = m_dataList[m_itemCubeList.Count].GetItemId();
				m_hit.collider.gameObject.tag = m_dataList[m_itemCubeList.Count].GetItemDataType().ToString();
				
				//set content on the colliders left face
				GameObject leftFaceGameObject = m_hit.collider.gameObject.Faces().GetFaceToLeft();
				leftFaceGameObject.renderer.material.color = InterfaceAttributes.BlueColor;
				leftFaceGameObject.renderer.material.mainTexture = null;
				leftFaceGameObject.SetContent(m_dataList[m_itemCubeList.Count].GetItemTitle(), m_dataList[m_itemCubeList.Count].GetItemIconTexture(), false);
				
				m_itemCubeList.Add(new TransformPositionRotation(m_hit.collider.transform, Vector3.one, Quaternion.Inverse(m_hit.collider.transform.rotation)));
				//hide it
				m_hit.collider.gameObject.SetActive(false);
				return m_hit.collider.gameObject;
			}
			
			/// <summary>
			/// Turns each listed cube about the downward axis. The stored inverse start rotation
			/// times the current forward gives the forward relative to where the cube started. When
			/// that points away from +z (a negative dot, more than 90 degrees of turn), the first
			/// non-MORE cube to get there switches to MenuState, passing the MORE cube with forcing
			/// on.
			/// </summary>
			internal override void Update()
			{
				//rotate around once direciton and then compare to +1 in that direction
				foreach (TransformPositionRotation itemCube in m_itemCubeList)
				{
					itemCube.transform.RotateAround(Vector3.down, Time.deltaTime * ROTATION_SPEED);
					if (Vector3.Dot(itemCube.rotation * itemCube.transform.forward, Vector3.forward) < 0f)
					{
						if (m_moreCubeGameObject == null || itemCube.transform != m_moreCubeGameObject.transform)
						{
							m_parent.state = new MenuState (m_parent, m_moreCubeGameObject, true);
							return;
						}
					}
				}
				
			}
			
			/// <summary>
			/// The inverse of the stored inverse is the rotation the cube had when it was filled,
			/// so each cube ends with its forward along what was then its local -x axis.
			/// </summary>
			internal override void End()
			{
				//swap z axis again
				foreach(TransformPositionRotation cube in m_itemCubeList)
				{
					cube.transform.forward = Quaternion.Inverse(cube.rotation) * Vector3.left;
				}
			}
		}

		/// <summary>
		/// Handles touch inputs on the display wall and navigation presses.
		/// </summary>
		public class MenuState : State
		{
			private CubeBehaviour m_parent;
			/// <summary>
			/// Static, so the MORE cube survives across MenuState instances created with null, such
			/// as on return from an article or a 360 view.
			/// </summary>
			private static GameObject m_moreCubeGameObject;

			private string m_mainTitle;

			public MenuState(CubeBehaviour parent, GameObject moreCubeGameObject)
			{
				InitMenuState(parent, moreCubeGameObject, false, null);
			}
			           
			public MenuState(CubeBehaviour parent, GameObject moreCubeGameObject, bool forceSetMoreCube)
			{
				InitMenuState(parent, moreCubeGameObject, forceSetMoreCube, null);
			}

			public MenuState(CubeBehaviour parent, GameObject moreCubeGameObject, bool forceSetMoreCube, string withTitle)
			{
				InitMenuState(parent, moreCubeGameObject, forceSetMoreCube, withTitle);
			}

			private void InitMenuState(CubeBehaviour parent, GameObject moreCubeGameObject, bool forceSetMoreCube, string withTitle)
			{
				m_parent = parent;
				// A non-null argument wins. Null with forceSetMoreCube clears the stored cube,
				// which FoldState does by passing true, so a page without MORE clears it. Null
				// without forcing keeps the previous cube.
				m_moreCubeGameObject = (moreCubeGameObject == null) ? ((forceSetMoreCube) ? moreCubeGameObject : m_moreCubeGameObject) : moreCubeGameObject;
				m_mainTitle = withTitle;
			}
			
			internal override void Start()
			{
				// Without an explicit title, the tab shows the selected cube's title, looked up by
				// the cube's name, which setup set to the cube id.
				m_mainTitle = string.IsNullOrEmpty(m_mainTitle) ? m_parent.DataAdapter.GetCubeData(m_parent.SelectedCube.name).GetCubeTitle() : m_mainTitle;
				m_parent.NavigationMenu.SetTabTitle(1, m_mainTitle, true);
			}
			
			internal override void Update()
			{
				GetTouches();
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					GoToHome();
				}
			}

			/// <summary>
			/// Dispatches on the tag that FoldState wrote from the item's data type. MORE is
			/// checked first, by identity, and blank slots tagged Untagged match no branch.
			/// </summary>
			protected override void TouchTap (Vector3 touchPosition, GameObject tappedGameObject)
			{
				if(tappedGameObject == null)
				{
					return;
				}
				if(tappedGameObject == m_moreCubeGameObject)
				{
					m_parent.state = new FoldState(m_parent, FoldState.PageIndex + 1);
				}
				else if(tappedGameObject.tag == ItemType.Article.ToString())
				{
					m_parent.state = new FetchAticleState(m_parent, tappedGameObject.name);
					m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				}
				else if(tappedGameObject.tag == ItemType.ThreeSixty.ToString())
				{	
					m_parent.state = new FetchThreeSixtyState(m_parent, tappedGameObject.name);
					m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				}
				else if (tappedGameObject.tag == ItemType.Scene.ToString() || tappedGameObject.tag == ItemType.Application.ToString())
				{
					m_parent.state = new SceneState(m_parent, tappedGameObject.name); 
					m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				}
			}
			
			public override void GoToHome()
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				m_parent.state = new TransitionBackState(m_parent);
			}
		}

		/// <summary>
		/// State that fetches an article.
		/// </summary>
		public class FetchAticleState : State
		{
			CubeBehaviour m_parent;
			string m_itemId;
			GuiUtils m_guiUtil = new GuiUtils();
			DataAdapter.DataAdapterProgressChecker m_progressChecker;

			public FetchAticleState(CubeBehaviour parent, string itemId)
			{
				m_parent = parent;
				m_itemId = itemId;
			}
			
			/// <summary>
			/// Runs in two steps: fetch the article, then prepare it with the progress checker.
			/// Each callback drops its result if the state has changed meanwhile, so a result that
			/// arrives after the user went back or home does not switch states.
			/// </summary>
			internal override void Start()
			{
				Resources.UnloadUnusedAssets();
				m_progressChecker = new DataAdapter.DataAdapterProgressChecker(1.0f);
				Action<DataAdapter.iArticleData> completeCallBack = fetchArticleComplete;
				m_parent.StartCoroutine(m_parent.DataAdapter.FetchArticleForItem(m_itemId, completeCallBack));
			}

			private void fetchArticleComplete(DataAdapter.iArticleData articleData)
			{
				if (m_parent.state != this)
					return;
				m_parent.StartCoroutine(m_parent.DataAdapter.PrepareArticleData(articleData, prepareArticleComplete, m_progressChecker));
			}

			private void prepareArticleComplete(DataAdapter.iArticleData articleData)
			{
				if (m_parent.state != this)
					return;
				m_parent.state = new ArticleState(m_parent, articleData);
			}
			
			internal override void OnGUI ()
			{
				m_guiUtil.DrawLoading(m_progressChecker.CurrentProgressPercentage);
				m_guiUtil.DrawSpinner();
			}
			
			public override void GoToHome()
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				m_parent.state = new TransitionBackState(m_parent);
			}

			/// <summary>
			/// Only tab 1 returns to the menu; passing null keeps the stored MORE cube.
			/// </summary>
			public override void GoBack(int tabNumber)
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select); 
				
				if (tabNumber == 1)
				{
					m_parent.state = new MenuState(m_parent, null);
				}
			}

		}

		/// <summary>
		/// State that fetches a 360 image.
		/// </summary>
		public class FetchThreeSixtyState : State
		{
			CubeBehaviour m_parent;
			string m_itemId;
			GuiUtils m_guiUtil = new GuiUtils();
			DataAdapter.DataAdapterProgressChecker m_progressChecker;
			
			public FetchThreeSixtyState(CubeBehaviour parent, string itemId)
			{
				m_parent = parent;
				m_itemId = itemId;
			}
			
			/// <summary>
			/// Same fetch-then-prepare chain as FetchAticleState; the prepared data's texture is
			/// handed to ThreeSixtyState.
			/// </summary>
			internal override void Start()
			{
				Resources.UnloadUnusedAssets();
				m_progressChecker = new DataAdapter.DataAdapterProgressChecker(1.0f);
				Action<DataAdapter.iThreeSixtyData> completeCallBack = fetchThreeSixtyComplete;
				m_parent.StartCoroutine(m_parent.DataAdapter.FetchThreeSixtyForItem(m_itemId, completeCallBack));
			}
			
			private void fetchThreeSixtyComplete(DataAdapter.iThreeSixtyData threeSixtyData)
			{
				if (m_parent.state != this)
					return;
				m_parent.StartCoroutine(m_parent.DataAdapter.PrepareThreeSixtyData(threeSixtyData, prepareThreeSixtyComplete, m_progressChecker));
			}
			
			private void prepareThreeSixtyComplete(DataAdapter.iThreeSixtyData threeSixtyData)
			{
				if (m_parent.state != this)
					return;
				m_parent.state = new ThreeSixtyState(m_parent, threeSixtyData.GetThreeSixtyImageTexture());
			}
			
			internal override void OnGUI ()
			{
				m_guiUtil.DrawLoading(m_progressChecker.CurrentProgressPercentage);
				m_guiUtil.DrawSpinner();
			}
			
			/// <summary>
			/// Any tab returns to the menu here, whereas FetchAticleState reacts only to tab 1.
			/// </summary>
			public override void GoBack(int tabNumber)
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);  
				m_parent.state = new MenuState(m_parent, null);
			}
			
			public override void GoToHome()
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				m_parent.state = new TransitionBackState(m_parent);
			}
		}

		/// <summary>
		/// State that displays a 360 background image on a sphere/sky box.
		/// </summary>
		public class ThreeSixtyState : State
		{
			/// <summary>
			/// Each fade step lasts one second.
			/// </summary>
			private const float FADE_DURATION = 1.0f;
			private CubeBehaviour m_parent;
			private Texture2D m_texture;
			private GameObject m_threeSixtyGameObject;
			private float m_startTime;
			/// <summary>
			/// Counts finished fade steps: 0 is fading to white, 1 is fading back from white, and
			/// at 2 OnGUI draws nothing more.
			/// </summary>
			private int m_fadeCount;
			private Texture2D m_whiteTexture;
			private bool m_goBack = false;
			private bool m_gohome = false;
			private float m_startAlpha = 0f;
			private float m_endAlpha = 1f;

			
			public ThreeSixtyState(CubeBehaviour parent, Texture2D texture)
			{
				m_parent = parent;
				m_texture = texture;
			}
			
			/// <summary>
			/// Keeps the screen awake while the view is open; End returns sleep to system settings.
			/// </summary>
			internal override void Start()
			{
				m_parent.NavigationMenu.SetTabTitle(2, "360", true);
				m_whiteTexture = ResourceManager.Resources.Textures.SolidWhite.Load();
				m_startTime = Time.time;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			
			internal override void End()
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			
			/// <summary>
			/// Replaces the cube scene with the gyro-driven room by hiding the wall and the ring.
			/// </summary>
			private void create360Room()
			{
				m_threeSixtyGameObject = (GameObject)Instantiate(ResourceManager.Resources.Prefabs.ThreeSixtyRoom.Load());
				m_threeSixtyGameObject.GetComponent<GyroControllerBehaviour>().texture = m_texture;
				m_parent.WallCubeContainerGameObject.SetActive(false);
				m_parent.ItemCubesManager.gameObject.SetActive(false);
			}
			
			/// <summary>
			/// Brings the wall and ring back but keeps the selected cube hidden, then removes the
			/// room.
			/// </summary>
			private void resetScene()
			{
				m_parent.WallCubeContainerGameObject.SetActive(true);
				m_parent.ItemCubesManager.gameObject.SetActive(true);
				m_parent.SelectedCube.SetActive(false);
				Destroy (m_threeSixtyGameObject);
			}
			
			/// <summary>
			/// Runs a two-step white fade. The alpha smooth-steps from 0 to 1 over a second, and at
			/// the peak the scene swap happens behind full white: the room comes in, or the cube
			/// scene returns when leaving. The alpha then runs from 1 to 0. When leaving, the end
			/// of the second step switches to MenuState, or to TransitionBackState if home was
			/// requested.
			/// </summary>
			internal override void OnGUI ()
			{
				if (m_fadeCount < 2)
				{
					float fadeTValue = (Time.time - m_startTime) / FADE_DURATION;
					float alpha = Mathf.SmoothStep(m_startAlpha, m_endAlpha, fadeTValue);
					GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), m_whiteTexture);
					
					if (fadeTValue > 1.0f)
					{
						if (m_fadeCount == 0)
						{
							if (m_goBack)
							{
								resetScene();
							}
							else
							{
								create360Room();
							}
						}
						
						if (m_goBack && m_fadeCount == 1)
						{
							if (m_gohome)
							{
								m_parent.state = new TransitionBackState(m_parent);
							}
							else
							{
								m_parent.state = new MenuState(m_parent, null);
							}
						}

						m_startAlpha = 1.0f;
						m_endAlpha = 0.0f;
						m_fadeCount++;
						m_startTime = Time.time;
					}
				}
			}
			
			/// <summary>
			/// Restarts the fade from step 0 with m_goBack set, so the same OnGUI sequence now
			/// resets the scene instead of building the room.
			/// </summary>
			public override void GoBack(int tabNumber)
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);  
				m_parent.NavigationMenu.HideTab(2, true);
				m_goBack = true;
				m_startAlpha = 0.0f;
				m_endAlpha = 1.0f;
				m_startTime = Time.time;
				m_fadeCount = 0;
			}
			
			public override void GoToHome ()
			{
				// Sets the home flag before calling GoBack, so the end of the fade goes to
				// TransitionBackState.
				m_gohome = true;
				GoBack(1);
			}
		}
		
		/// <summary>
		/// Displays an article.
		/// </summary>
		public class ArticleState : State
		{
			private const float fadeInDuration = 1f;
			private const float contentVelocityDampRate = 2f;
			
			private const float containerSwitchRatio = 2f; // < 2:1, we set container width based on container width
			private const float containerHeightRatio = 2f; // x:1 ratio
			private const float containerWidthRatio = 0.95f; // maximum 95% of container's length
			private const float headingRectRatio = 1.25f; // 125%
			private const float panelRectRatio = 1f; // 100%
			private const float headingTextRatio = 0.12f; // 12% of height of display
			private const float contentTextRatio = 0.075f; // 7.5%
			private const float externalLinkTextRatio = 0.075f; // 7.5%
			
			private const float texHeightCapRatio = 0.5f; // the maximum height that a texture can have relative to its container
			
			// GAPS in "Ratio Of Content" between 2 consecutive children
			private const float topGap = 3f;
			/// <summary>
			/// Gaps are in GUI pixels, and each one has to appear both in the drawn layout and in
			/// CalculateTotalHeight's sum.
			/// </summary>
			private const float titleToPanelGap = 3f;
			private const float panelToTextureGap = 3f;
			private const float textureToContentGap = 3f;
			private const float contentToEndGap = 9f;
			
			// scrolling title animation
			private const float titleMovementSpeed = 0.1f;
			/// <summary>
			/// The title marquee moves at 10% of the container width per second and holds for 1.5 s
			/// before and after each pass.
			/// </summary>
			private const float titleStartMovementDelay = 1.5f;
			private const float titleEndMovementDelay = 1.5f;
			
			private CubeBehaviour m_parent;
			private FadeType m_fadeType;
			private DataAdapter.iArticleData m_articleData;
			private GameObject m_threeSixtyGameObject;
			
			// article display mode
			private ArticleDisplayType displayMode = ArticleDisplayType.Article;
			
			private ArticleDisplayType nextDisplayMode = ArticleDisplayType.Article;
			private float displayTransitionDuration = 1f;
			
			private GUIStyle headingStyle;
			private GUIStyle contentStyle;
			private GUIStyle externalLinkStyle;
			private float titleAnimStartTime;
			private float displayModeTransitionStartTime;
			
			// data values
			private float totalContentHeight;
			private float titleTextHeight;
			private float panelHeight;
			private float titleTextWidth;
			
			/// <summary>
			/// Vertical scroll of the whole article: 0 shows the top, and the lowest value is the
			/// screen height minus the content height.
			/// </summary>
			private float contentOffset;
			private float contentVelocity;
			private bool allowScroll;
			
			private float m_startTime = Time.time;
			private Texture2D backgroundTexure = ResourceManager.Resources.Textures.SolidWhite.Load();
			
			private bool showPanelThreeSixty;
			private bool showPanelVideo;
			private bool showPanelExternalLink;
			private bool showPanelApp;
			
			private Texture2D panelTexThreeSixtyIcon;
			private Texture2D panelTexVideoIcon;
			private Texture2D panelTexAppIcon;
			
			/// <summary>
			/// Image size when the height was last computed; Update recomputes when it changes, for
			/// example once an image that was still loading arrives.
			/// </summary>
			private int prevTexWidth;
			private int prevTexHeight;
			
			private GuiUtils m_guiUtils = new GuiUtils();
			
			public ArticleState(CubeBehaviour parent, DataAdapter.iArticleData articleData)
			{
				m_parent = parent;
				m_articleData = articleData;

			}
			
			/// <summary>
			/// Builds the styles from the skin and sizes the fonts from the active screen height.
			/// It then derives the title and panel heights from the heading font and computes the
			/// total content height. The transition start is set one duration in the past, so OnGUI
			/// draws no mode fade on the first frame.
			/// </summary>
			internal override void Start()
			{				
				m_parent.NavigationMenu.SetTabTitle(2, "ARTICLE", true);
				
				m_fadeType = FadeType.FadeIn;
				m_startTime = Time.time;
				displayMode = ArticleDisplayType.Article;
				nextDisplayMode = displayMode;
				
				Rect screenRect = m_parent.NavigationMenu.GetActiveScreenRect();
				
				// font setup
				headingStyle = EEGUIHelper.GetStyleFromSkin(m_parent.Skin, "Heading", useDynamicFontSize:true, useDynamicFontQuality:true);
				contentStyle = EEGUIHelper.GetStyleFromSkin(m_parent.Skin, "ArticleContent", useDynamicFontSize:true, useDynamicFontQuality:true);
				externalLinkStyle = EEGUIHelper.GetStyleFromSkin(m_parent.Skin, "ExternalURL", useDynamicFontSize:true, useDynamicFontQuality:true);
				
				headingStyle.normal.textColor = Color.black;
				contentStyle.normal.textColor = Color.black;
				externalLinkStyle.normal.textColor = new Color(0.22f, 0.78f, 0.87f);
				
				// set font sizes
				float levelMinWidth = ShouldSetContainerWidthBasedOnContainerWidth() ? 640 : 0;
				EEGUIHelper.SetFontHeightInStyle(headingStyle, screenRect.height, headingTextRatio, minFontSize:320, minWidth:levelMinWidth);
				EEGUIHelper.SetFontHeightInStyle(contentStyle, screenRect.height, contentTextRatio, minFontSize:320, minWidth:levelMinWidth);
				EEGUIHelper.SetFontHeightInStyle(externalLinkStyle, screenRect.height, externalLinkTextRatio, minFontSize:320, minWidth:levelMinWidth);
				
				// calc all positions and heights before start scrolling
				titleTextHeight = headingRectRatio * headingStyle.fontSize;
				panelHeight = panelRectRatio * titleTextHeight;
				CalculateTotalHeight(screenRect); // after this line, scroll animation will start
				
				titleAnimStartTime = Time.realtimeSinceStartup;
				displayModeTransitionStartTime = Time.realtimeSinceStartup - displayTransitionDuration;
			}
			
			internal override void End()
			{				
				m_parent.NavigationMenu.HideTab(2, true);
				if (m_threeSixtyGameObject != null)
				{
					Destroy(m_threeSixtyGameObject);
				}
			}

			/// <summary>
			/// Scrolling applies only when the content is taller than the screen: with a 768 px
			/// screen and 1200 px of content the offset stays within -432..0. After release the
			/// velocity decays by 2 · max(1, |v|) per second.
			/// </summary>
			internal override void Update()
			{
				Texture2D tex = m_articleData.GetArticleImageTexture();
				if (tex != null)
				{
					if (tex.width != prevTexWidth || tex.height != prevTexHeight)
					{
						CalculateTotalHeight(m_parent.NavigationMenu.GetActiveScreenRect());
					}
				}
				
				GetTouches();
				if (totalContentHeight > m_parent.NavigationMenu.GetActiveScreenRect().height)
				{
					if (!allowScroll)
					{
						float dampRate = Mathf.Max(1f, Mathf.Abs(contentVelocity));
						contentVelocity = Mathf.MoveTowards(contentVelocity, 0, Time.deltaTime * contentVelocityDampRate * dampRate);
					}
					
					// Velocity is in pixels per frame, taken straight from the last drag delta.
					contentOffset += contentVelocity;
					contentOffset = Mathf.Clamp(contentOffset, m_parent.NavigationMenu.GetActiveScreenRect().height - totalContentHeight, 0);
				}
				else
				{
					contentOffset = 0f;
				}
			}
			
			/// <summary>
			/// Draws the article inside a group centred on the active screen rect, laying out
			/// title, icon panel, image and body text from top to bottom, starting at
			/// contentOffset. CalculateTotalHeight sums the same order and sizes, so a change to
			/// one needs the same change in the other.
			/// </summary>
			internal override void OnGUI()
			{	
				// calculate fade perc
				float perc = (Time.time - m_startTime) / fadeInDuration;
				// After QuitLogic the background fades out over a second, and then the menu
				// returns.
				if (m_fadeType.Equals(FadeType.FadeOut) && perc > 1f)
				{
					m_parent.state = new MenuState (m_parent, null);
				}
				
				float backgroundAlpha = m_fadeType.Equals(FadeType.FadeIn) ? perc : 1f - perc;
				
				// init rectangle variables
				Rect canvasRect = m_parent.NavigationMenu.GetActiveScreenRect();
				Rect containerRect = canvasRect;
				
				if (displayMode == ArticleDisplayType.Article) // show article
				{
					GUI.color = new Color(1, 1, 1, backgroundAlpha);
					GUI.DrawTexture(containerRect, backgroundTexure);
					
					Vector2 containerCenter = containerRect.center;
					// Screens narrower than 2:1 use 95% of the width, so 1024 x 768 gives 972.8.
					// Wider ones set the width to twice the height, so 2560 x 1080 gives 2160.
					if (ShouldSetContainerWidthBasedOnContainerWidth())
					{
						containerRect.width *= containerWidthRatio;
					}
					else
					{
						containerRect.width = containerRect.height * containerSwitchRatio;
					}
					containerRect.center = containerCenter;
					
					GUI.BeginGroup(containerRect);
					
					// Inside the group, coordinates are relative to the container, so its origin
					// is reset.
					containerRect.x = containerRect.y = 0f;
					
					// draw texts
					Rect headingRect = containerRect;
					headingRect.y = contentOffset; // set y position & height
					headingRect.y += topGap;
					headingRect.height = titleTextHeight;
					Rect headingContentRect = headingRect;
					float overRectWidth = containerRect.width - titleTextWidth;
					// Marquee for over-long titles. A 1000 wide container with a 1300 wide title
					// overflows by -300. After a 1.5 s hold the title slides at 100 px/s and
					// reaches the end 3 s later. Once the delayed measure also passes the
					// overflow, 4.5 s after the hold, the start time resets. The delta then turns
					// negative and the clamp keeps the title at 0 for another 1.5 s.
					if (overRectWidth < 0f) // text width is more than container's width
					{
						// animate it
						float elapsedTimeSinceStart = Time.realtimeSinceStartup - (titleAnimStartTime + titleStartMovementDelay);
						float deltaChange = titleMovementSpeed * containerRect.width * elapsedTimeSinceStart;
						float delayedDeltaChange = titleMovementSpeed * containerRect.width * (elapsedTimeSinceStart - titleStartMovementDelay);
						if (-deltaChange < overRectWidth && -delayedDeltaChange < overRectWidth)
						{
							titleAnimStartTime = Time.realtimeSinceStartup;
						}
						
						headingContentRect.x = Mathf.Clamp(headingContentRect.x - deltaChange, overRectWidth, 0);
						headingContentRect.width = titleTextWidth;
					}
					GUI.Label(headingContentRect, m_articleData.GetArticleTitle(), headingStyle);
					
					headingRect.y += topGap;
					
					// draw panel
					if (showPanelExternalLink || showPanelThreeSixty || showPanelVideo || showPanelApp)
					{
						Rect panelRect = headingRect;
						panelRect.y = headingRect.yMax;
						panelRect.height = panelHeight;
						
						// Icons react only while fading in, when nearly opaque, and while the
						// panel's centre is scrolled below the top edge.
						bool canClick = m_fadeType.Equals(FadeType.FadeIn) && backgroundAlpha > 0.9f && panelRect.center.y > 0;
						
						if (showPanelThreeSixty && panelTexThreeSixtyIcon != null)
						{
							// Each icon keeps its aspect ratio at the panel height, and the next
							// one starts at its right edge.
							panelRect.width = panelRect.height * ((float)panelTexThreeSixtyIcon.width / panelTexThreeSixtyIcon.height);
							float preparationPercentage = m_articleData.GetArticleThreeSixtyPreparationPercentage();
							
							// The 360 icon is greyed out with a progress bar until the article's
							// 360 image is fully prepared, and it becomes clickable only then.
							if (preparationPercentage < 1.0f)
							{
								Color tempColor = GUI.color;
								GUI.color = new Color(0.7f, 0.7f, 0.7f, tempColor.a);
								
								GUI.DrawTexture(panelRect, panelTexThreeSixtyIcon);
								
								Rect progressBarRect = new Rect(panelRect.x + (panelRect.width * 0.2f),
								                                panelRect.y + (panelRect.height * 0.4f),
								                                panelRect.width * 0.6f,
								                                panelRect.height * 0.2f);
								
								m_guiUtils.DrawLoading(preparationPercentage, progressBarRect, new Color(0.5f, 0.5f, 0.5f, tempColor.a), true);
								GUI.color = tempColor;
							}
							else
							{
								GUI.DrawTexture(panelRect, panelTexThreeSixtyIcon);
								
								if (canClick && ZALDEFEN_GUI.Button(panelRect, string.Empty, GUIStyle.none))
								{
									BeginDisplayModeTransition(ArticleDisplayType.ThreeSixty);
								}
							}
							
							panelRect.x = panelRect.xMax;
						}
						
						// video icon
						if (showPanelVideo && panelTexVideoIcon != null)
						{
							panelRect.width = panelRect.height * ((float)panelTexVideoIcon.width / panelTexVideoIcon.height);
							
							// if we got video then draw its icon
							GUI.DrawTexture(panelRect, panelTexVideoIcon);
							
							if (canClick && ZALDEFEN_GUI.Button(panelRect, string.Empty, GUIStyle.none))
							{
								EEStandardVideoPlayer.PlayFullScreenVideo(m_articleData.GetArticleExternalVideoPath(), Color.white);
							}
							
							panelRect.x = panelRect.xMax;
						}
						
						// external app icon
						if (showPanelApp && panelTexAppIcon != null)
						{
							panelRect.width = panelRect.height * ((float)panelTexAppIcon.width / panelTexAppIcon.height);
							
							// if we got app then draw its icon
							GUI.DrawTexture(panelRect, panelTexAppIcon);
							
							if (canClick && ZALDEFEN_GUI.Button(panelRect, string.Empty, GUIStyle.none))
							{
								BeginDisplayModeTransition(ArticleDisplayType.LoadingScene);
							}
							
							panelRect.x = panelRect.xMax;
						}
						
						// external link text
						if (showPanelExternalLink && !string.IsNullOrEmpty(m_articleData.GetArticleExternalLink()))
						{
							string linkDesc = m_articleData.GetArticleExternalLinkDescription();
							linkDesc = linkDesc != null ? linkDesc : "Read More";
							
							// The link label takes whatever width is left in the row.
							panelRect.width = containerRect.width - panelRect.x;
							GUI.Label(panelRect, linkDesc, externalLinkStyle);
							
							if (canClick && ZALDEFEN_GUI.Button(panelRect, string.Empty, GUIStyle.none))
							{
								Application.OpenURL(m_articleData.GetArticleExternalLink());
							}
						}
						
						headingRect.yMax = panelRect.yMax + panelToTextureGap;
					}
					
					// draw image
					Texture tex = m_articleData.GetArticleImageTexture();
					if (tex != null)
					{
						// calc width / height ratio
						float ratio = (float)tex.height / tex.width; // height / width
						float maxHeight = canvasRect.height * texHeightCapRatio; // texture height cannot exceed this
						
						// copy heading rect to set it up as texture rect
						Rect texRect = headingRect;
						texRect.y = headingRect.yMax;
						texRect.height = headingRect.width * ratio; // set temp height
						if (texRect.height > maxHeight) // if its more than cap, then 
						{
							// cap its height and multiplier of width
							float multiplier = maxHeight / texRect.height;
							texRect.height = maxHeight;
							texRect.width *= multiplier;
							texRect.center = new Vector2(headingRect.center.x, texRect.center.y);
						}
						GUI.DrawTexture(texRect, tex);
						
						headingRect.y = texRect.y;
						headingRect.height = texRect.height;
					}
					
					// draw content
					headingRect.y = headingRect.yMax + textureToContentGap; // set y position & height
					// The body height comes from the style at the container width, as in
					// CalculateTotalHeight.
					headingRect.height = contentStyle.CalcHeight(new GUIContent(m_articleData.GetArticleTextContent()), containerRect.width);
					GUI.Label(headingRect, m_articleData.GetArticleTextContent(), contentStyle);
					
					headingRect.y = headingRect.yMax + contentToEndGap;
					
					GUI.EndGroup();
				}
				
				
				// Mode changes fade through DrawFadeTexture: the value rises as 2·perc, the mode
				// switches at perc 0.5, then it falls as 2·(1 - perc). For example, perc 0.25 and
				// perc 0.75 both draw 0.5.
				float transitionPerc = (Time.realtimeSinceStartup - displayModeTransitionStartTime) / displayTransitionDuration;
				if (displayMode != nextDisplayMode)
				{
					// fade in, then switch display mode halfway
					if (transitionPerc >= 0.5f)
					{
						SetDisplayMode(nextDisplayMode);
					}
					m_guiUtils.DrawFadeTexture(transitionPerc * 2);
				}
				else
				{
					// fade out
					transitionPerc = 1 - transitionPerc;
					if (transitionPerc > 0)
					{
						m_guiUtils.DrawFadeTexture(transitionPerc * 2);
					}
				}
			}
			
			public override void GoToHome()
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				m_parent.state = new TransitionBackState(m_parent);
			}
			
			/// <summary>
			/// Tab 1 drops straight back to the article view, hides tab 2 and starts the fade-out
			/// that ends in MenuState. Tab 2 only leaves the 360 view, through the mode fade.
			/// </summary>
			public override void GoBack(int tabNumber)
			{
				if (tabNumber == 1) // content
				{
					SetDisplayMode(ArticleDisplayType.Article);
					m_parent.NavigationMenu.HideTab(tabNumber + 1, true);
					QuitLogic();
				}
				else if (tabNumber == 2) // 360
				{
					if (displayMode == ArticleDisplayType.ThreeSixty)
					{
						BeginDisplayModeTransition(ArticleDisplayType.Article);
					}
				}
			}
			
			private enum ArticleDisplayType
			{
				Article,
				ThreeSixty,
				LoadingScene,
			}
			
			private enum FadeType
			{
				FadeIn,
				FadeOut,
			}
			
			/// <summary>
			/// Scroll input is live only between touch start and touch end; the rest of the time
			/// Update damps the velocity.
			/// </summary>
			protected override void TouchStart (Vector3 touchPosition)
			{
				allowScroll = true;
			}
			
			protected override void TouchMove (Vector3 touchPosition, Vector3 touchDelta)
			{
				if (allowScroll)
				{
					contentVelocity = touchDelta.y;
				}
			}
			
			protected override void TouchEnd (Vector3 touchPosition, Vector3 touchDelta)
			{
				allowScroll = false;
			}
			
			/// <summary>
			/// Mirrors OnGUI's width rule and vertical order to sum the article height used as the
			/// scroll limit. It also measures the title width for the marquee, decides which panel
			/// entries to show, and loads their icons the first time they are needed.
			/// </summary>
			private void CalculateTotalHeight(Rect containerRect)
			{
				if (ShouldSetContainerWidthBasedOnContainerWidth())
				{
					containerRect.width *= containerWidthRatio;
				}
				else
				{
					containerRect.width = containerRect.height * containerSwitchRatio;
				}
				
				totalContentHeight = 0;
				totalContentHeight += topGap; // top gap
				totalContentHeight += titleTextHeight; // title text
				
				titleTextWidth = headingStyle.CalcSize(new GUIContent(m_articleData.GetArticleTitle())).x;
				
				totalContentHeight += titleToPanelGap; // gap between title & panel
				
				showPanelExternalLink = !string.IsNullOrEmpty(m_articleData.GetArticleExternalLink()) && !IsIBarBuild;
				showPanelVideo = !string.IsNullOrEmpty(m_articleData.GetArticleExternalVideoPath()) && !IsIBarBuild;
				showPanelThreeSixty = m_articleData.GetArticleThreeSixtyImage() != null;
				showPanelApp = !string.IsNullOrEmpty(m_articleData.GetArticleAppPath());
				
				// Windows players hide the link and video entries here as well.
				if (Application.platform == RuntimePlatform.WindowsPlayer)
				{
					showPanelExternalLink = false;
					showPanelVideo = false;
				}
				
				bool anyPanelShown = showPanelExternalLink || showPanelVideo || showPanelThreeSixty || showPanelApp;
				
				// load textures if shown
				if (showPanelVideo && panelTexVideoIcon == null)
				{
					panelTexVideoIcon = ResourceManager.Resources.Textures.ArticleVideoIcon.Load();
				}
				if (showPanelThreeSixty && panelTexThreeSixtyIcon == null)
				{
					panelTexThreeSixtyIcon = ResourceManager.Resources.Textures.ArticleThreeSixtyIcon.Load();
				}
				if (showPanelApp && panelTexAppIcon == null)
				{
					panelTexAppIcon = ResourceManager.Resources.Textures.ArticleAppIcon.Load();
				}
				
				// add height of panel height if any of panels is shown
				if (anyPanelShown)
				{
					totalContentHeight += panelHeight;
					totalContentHeight += panelToTextureGap;
				}
				
				// handle texture
				Texture2D tex = m_articleData.GetArticleImageTexture();
				if (tex != null)
				{
					// calc width / height ratio
					float ratio = (float)tex.height / tex.width; // height / width
					
					// get width of image if using containerwidth
					float texTotalHeight = containerRect.width * ratio;
					float maxHeight = containerRect.height * texHeightCapRatio; // texture height cannot exceed this
					if (texTotalHeight > maxHeight) // if its more than cap, then 
					{
						// cap its height
						texTotalHeight = maxHeight;
					}
					
					totalContentHeight += texTotalHeight;
					
					prevTexWidth = tex.width;
					prevTexHeight = tex.height;
				}
				
				totalContentHeight += textureToContentGap; // gap between texture & content
				
				// calc content text total height
				totalContentHeight += contentStyle.CalcHeight(new GUIContent(m_articleData.GetArticleTextContent()), containerRect.width);
				
				totalContentHeight += contentToEndGap; // ensure end gap
			}
			
			/// <summary>
			/// Ignores a request for the mode already shown or already pending; otherwise it starts
			/// the fade timer.
			/// </summary>
			private void BeginDisplayModeTransition(ArticleDisplayType toType)
			{
				if (displayMode != toType && nextDisplayMode != toType)
				{
					nextDisplayMode = toType;
					displayModeTransitionStartTime = Time.realtimeSinceStartup;
				}
			}
			
			/// <summary>
			/// First leaves the old mode: a 360 view hides its room and tab 3. Then it enters the
			/// new one. 360 creates the room once and reuses it, assigns the article's 360 texture
			/// and shows tab 3. LoadingScene loads the level named by the article's app path.
			/// </summary>
			private void SetDisplayMode(ArticleDisplayType toType)
			{
				switch (displayMode)
				{
				case ArticleDisplayType.Article:
					break;
				case ArticleDisplayType.ThreeSixty:
					if (m_threeSixtyGameObject != null)
					{
						m_threeSixtyGameObject.SetActive(false);
					}
					m_parent.NavigationMenu.HideTab(3, true);
					break;
				case ArticleDisplayType.LoadingScene:
					break;
				}
				
				displayMode = toType;
				nextDisplayMode = displayMode;
				switch (displayMode)
				{
				case ArticleDisplayType.Article:
					break;
				case ArticleDisplayType.ThreeSixty:
					if (m_threeSixtyGameObject == null)
					{
						m_threeSixtyGameObject = (GameObject)Instantiate(ResourceManager.Resources.Prefabs.ThreeSixtyRoom.Load());
					}
					
					m_threeSixtyGameObject.GetComponent<GyroControllerBehaviour>().texture = m_articleData.GetArticleThreeSixtyImage();
					m_threeSixtyGameObject.SetActive(true);
					m_parent.NavigationMenu.SetTabTitle(3, "360", true);
					break;
				case ArticleDisplayType.LoadingScene:
					Application.LoadLevel(m_articleData.GetArticleAppPath());
					break;
				}
			}
			
			/// <summary>
			/// Starts the fade-out only from the fading-in state, so repeated back presses do not
			/// restart it.
			/// </summary>
			private void QuitLogic()
			{
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Select);
				if (m_fadeType.Equals(FadeType.FadeIn))
				{
					m_fadeType = FadeType.FadeOut;
					m_startTime = Time.time;
				}
			}
			
			/// <summary>
			/// Compares the screen's width-to-height ratio with 2; 1920 x 1080 gives 1.78, so the
			/// container becomes 95% of the width.
			/// </summary>
			private bool ShouldSetContainerWidthBasedOnContainerWidth()
			{
				return ((float)Screen.width / Screen.height < containerSwitchRatio);
			}
		}

		/// <summary>
		/// State that fades out to an item's scene.
		/// </summary>
		public class SceneState : State
		{
			CubeBehaviour m_parent;
			DataAdapter.iSceneData m_sceneData;
			
			
			/// <summary>
			/// Scene data is looked up by item id at the moment the state is created.
			/// </summary>
			public SceneState(CubeBehaviour parent, string id)
			{
				m_parent = parent;
				m_sceneData = m_parent.DataAdapter.GetSceneDataForItem(id);
			}
			
			/// <summary>
			/// Creates the transition prefab and asks it to fade out to the scene name given by the
			/// item's scene data.
			/// </summary>
			internal override void Start()
			{
				GameObject screenTransition = Instantiate(ResourceManager.Resources.Prefabs.SceneTransition.Load()) as GameObject; 
				screenTransition.GetComponent<ScreenTransititionBehaviour>().FadeOutToSceneChange(m_sceneData.GetSceneName());
			}

		}
		
		/// <summary>
		/// State which transfers the selected cube from the content wall back to the item cube container. Then transfers itself to IntroState.
		/// </summary>
		public class TransitionBackState : State
		{
			private const float CamMovementDuration = 1.0f;
			private const float CamMovementDelay = 0.0f;
			private const float CamRotationDuration = 1.0f;
			private const float CamRotationDelay = 0.0f;
			private const float WallCubeRotationDuration = 1.0f;
			private const float WallCubeRotationDelay = 0.0f;
			
			private float m_transitionStartTime;
			protected CubeBehaviour m_parent;
			private List<TransformPositionRotation> m_originalDirections = new List<TransformPositionRotation>();
			private Vector3 m_cameraOrigin;
			private Vector3 m_cameraDestination;
			private Quaternion m_cameraInitialRotation;
			private Quaternion m_cameraDesiredRotation;
			
			public TransitionBackState(CubeBehaviour parent)
			{
				m_parent = parent;
			}
			
			/// <summary>
			/// Hides the content tab, restarts the vignette and parks the selected cube far outside
			/// the view at -1000 on each axis; IntroState later restores it from OriginalPositions.
			/// Each wall cube's current forward and rotation are recorded, its non-front content is
			/// removed and it is reactivated. Then the camera heads back to its recorded setup
			/// pose.
			/// </summary>
			internal override void Start()
			{
				m_parent.NavigationMenu.HideTab(1, true);
				m_parent.VignetteManager.StartDisplay(false);
				m_parent.SelectedCube.transform.position = Vector3.one * -1000;
				
				foreach (Transform childTransform in m_parent.WallCubeContainerGameObject.transform)
				{
					m_originalDirections.Add(new TransformPositionRotation(childTransform, childTransform.transform.forward, childTransform.rotation));
					childTransform.gameObject.Faces().DestroyAllContentExceptFrontFacing();
					childTransform.gameObject.SetActive(true);
				}
				
				m_cameraOrigin = Camera.main.transform.position;
				// Finds the camera's entry among the recorded setup transforms.
				m_cameraDestination = m_parent.OriginalPositions.Find(u => u.transform.gameObject == Camera.main.gameObject).position;
				m_cameraInitialRotation = Camera.main.transform.rotation;
				m_cameraDesiredRotation = m_parent.OriginalPositions.Find(u => u.transform.gameObject == Camera.main.gameObject).rotation;
				m_transitionStartTime = Time.time;
				m_parent.SoundManger.PlayEffect(ResourceManager.Resources.Sounds.Wind);
			}
			
			/// <summary>
			/// All three timelines last one second with no delay, so after 1 s IntroState drops the
			/// ring in again.
			/// </summary>
			internal override void Update()
			{
				float timeDiff = Time.time - m_transitionStartTime;
				float camMovementTValue = Mathf.Clamp01(timeDiff / CamMovementDuration);
				float camRotationTValue = Mathf.Clamp01(timeDiff / CamRotationDuration);
				float wallCubeRotationTValue = Mathf.Clamp01(timeDiff / WallCubeRotationDuration);

				Camera.main.transform.position = Vector3.Lerp(m_cameraOrigin, m_cameraDestination, camMovementTValue);
				Camera.main.transform.rotation = Quaternion.Lerp(m_cameraInitialRotation, m_cameraDesiredRotation, camRotationTValue);
				RotateWallCubes(wallCubeRotationTValue);
				
				if (camMovementTValue >= 1.0f && camRotationTValue >= 1.0f && wallCubeRotationTValue >= 1.0f)
				{
					//items drop down
					m_parent.state = new IntroState(m_parent);
				}
			}
			
			/// <summary>
			/// Strips all face content, sets the shared colour to white and turns every wall cube
			/// to face +z again, ready for the next TransitionState.
			/// </summary>
			internal override void End()
			{
				foreach (Transform childTransform in m_parent.WallCubeContainerGameObject.transform)
				{
					childTransform.gameObject.Faces().DestroyAllContent();
					childTransform.gameObject.Faces().sharedColor = InterfaceAttributes.WhiteColor;
					
					childTransform.forward = Vector3.forward;
				}
			}
			
			/// <summary>
			/// Turns each recorded forward toward the same vector yawed -90 degrees, staggered by
			/// the cube's normalised x as in TransitionState: a cube at 0.5 turns between t 0.25
			/// and 0.75.
			/// </summary>
			private void RotateWallCubes(float t)
			{
				//lerp everything center
				foreach (TransformPositionRotation cubeChildTransform in m_originalDirections)
				{
					//uv of plane
					float destScaleX = (cubeChildTransform.transform.localPosition.x - m_parent.WallRect.x) / m_parent.WallRect.width;
					
					//move towards offset direction
					cubeChildTransform.transform.forward = Vector3.Lerp(cubeChildTransform.position, Quaternion.Euler(new Vector3(0,-90,0)) * cubeChildTransform.position, (t * 2.0f) - destScaleX);
				}
			}
		}

		#endregion
	}
}
