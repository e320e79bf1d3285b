// The Valmevex presenter (AR_Valmevex): the AR camera and the marker "Valmevex", the download manager of
// the "Valmevex" videos, the buffer display and the find-the-marker overlay; under the marker the
// presenter (activated when the downloads are done) with its avatar on a video texture, the ground
// animation, the four topic buttons, the four AR video segments with their "Skip" target, and the
// contact objects tapped for the RSVP e-mail and the website.
using System.Collections.Generic;
using DI_GUI;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registered under "Sounds/Valmevex/", matching the folder this scene's SoundManager is given.
	/// </summary>
	static readonly string[] ValmevexSounds = { "AmbientMusic", "Button1", "Button3", "Dissolve2", "Dissolve3", "Scan1", "Whoosh2", "Tap", "TickerBoard1", "TickerBoard2", "TickerBoard3", "TickerBoard4" };
	/// <summary>
	/// The buttons' layer; ButtonLayers turns it into the mask 1 &lt;&lt; 8 = 256, so raycasts with
	/// that mask consider only objects on layer 8.
	/// </summary>
	const int ValmevexButtonLayer = 8;

	/// <summary>A video on a texture with its manager.</summary>
	static NewsVideoManager_Vuforia VideoOnTexture(GameObject parent, string name, Material material)
	{
		GameObject go = Child(parent, name);
		// The controller and the manager sit on the same new child, and the manager is wired to
		// that controller.
		UIVideoPlaybackController controller = VideoScreen(go, material);
		NewsVideoManager_Vuforia manager = go.AddComponent<NewsVideoManager_Vuforia>();
		manager.VideoInterface = controller;
		return manager;
	}

	[Scene("AR_Valmevex")]
	static void Valmevex()
	{
		// A shared static, also set to 120 by the QualaRen video setup; this scene writes 3.
		VideoPlayerHelper.DefaultLength = 3f;
		foreach (string sound in ValmevexSounds) { string s = sound; Host.Asset("Sounds/Valmevex/" + s, () => new AudioClip(s, 1f)); }
		GameObject cam = ARCamera();
		cam.transform.position = new Vector3(0, 0, -10);
		Camera arCamera = cam.GetComponent<Camera>();
		Database();

		GameObject soundHost = new GameObject("SoundManager");
		SoundManager sounds = soundHost.AddComponent<SoundManager>();
		sounds._ResourceFolderPath = "Sounds/Valmevex";
		sounds._SoundObject = Host.Prefab(() => new GameObject("Sound", typeof(Sound)));

		GameObject marker = new GameObject("Valmevex");
		marker.AddComponent<ImageTargetBehaviour>().mTrackableName = "Valmevex";
		ValmevexTrackableEventHandler handler = marker.AddComponent<ValmevexTrackableEventHandler>();
		GameObject content = Child(marker, "MarkerContent");
		// Content holds the one MarkerContent child; everything shown on the marker is placed
		// under it.
		handler.Content = new[] { content };
		GameObject presenter = Child(content, "Presenter");

		// The avatar: a video on its material, faded by its colour changer.
		GameObject avatar = Child(presenter, "Avatar", typeof(MeshRenderer));
		avatar.transform.localPosition = new Vector3(0, 1, 0);
		// A new material on a transparent shader, so an alpha below 1 in its colour shows as
		// see-through.
		avatar.renderer.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "Avatar" };
		MaterialColorChanger_ZALDEFENEdit fader = avatar.AddComponent<MaterialColorChanger_ZALDEFENEdit>();
		fader.RendererToChange = avatar.renderer;
		fader.ActivateOnEnable = false;
		// Color1 is white with zero alpha and Color2 is opaque white, the two ends of the fade.
		fader.Color1 = new Color(1, 1, 1, 0);
		fader.Color2 = Color.white;
		fader.RatePerSecond = 2f;
		GameObject shadow = Child(presenter, "AvatarShadow", typeof(MeshRenderer));
		ValmevexAvatarManager avatarManager = avatar.AddComponent<ValmevexAvatarManager>();
		avatarManager.AvatarMaterials = new[] { fader };
		avatarManager.VideoName_IdleBs = new List<string>();
		// The video goes on avatar.renderer.material, the per-renderer instance Unity returns for
		// that property.
		avatarManager.VideoManager = VideoOnTexture(avatar, "AvatarVideo", avatar.renderer.material);

		// The ground: its animation and the video material the segments play on.
		GameObject ground = Child(presenter, "Ground", typeof(MeshRenderer));
		ground.transform.localPosition = new Vector3(0, -1, 0);
		// Six clips; only "TileIdle" loops, by the name rule in Clips.
		Animation groundClips = Clips(ground, "Intro", 1f, "ClearMarker", 1f, "TileIdle", 2f, "FillMarker", 1f, "FlipToVideo", 1f, "FlipToMarker", 1f);
		// The clips' events, as the ground's animations call the sequencers' sound and fade methods.
		string[] introEvents = { "PlayTap", "FireTickerBoard1", "FireTickerBoard2", "FireTickerBoard3", "FireTickerBoard4", "fadePresenter_Start" };
		// Event times are 0.1 + i*0.15 seconds: 0.1, 0.25, 0.4, 0.55, 0.7 and 0.85, all inside the
		// one-second Intro clip. Unity calls each function by name on the components of the ground
		// object, where ValmevexSequencerContents and ValmevexIntroTickerSequencer are added
		// further down.
		for (int i = 0; i < introEvents.Length; i++) groundClips.GetClip("Intro").AddEvent(new AnimationEvent { time = 0.1f + i * 0.15f, functionName = introEvents[i] });
		groundClips.GetClip("FlipToVideo").AddEvent(new AnimationEvent { time = 0.1f, functionName = "fireSwoosh" });
		AnimationSequenceManager_ZALDEFENEdit groundAnim = ground.AddComponent<AnimationSequenceManager_ZALDEFENEdit>();
		// One material shared by all four segment videos and by the sequence manager's Mat.
		Material groundVideo = new Material(Shader.Find("Unlit/Texture")) { name = "GroundVideo" };

		GameObject skip = Child(presenter, "Skip", typeof(MeshRenderer), typeof(BoxCollider));
		skip.transform.localPosition = new Vector3(3, 3, 0);
		string[] topics = { "InteractiveExperience", "GlobalInnovation", "ElteraValmevexAlliance", "Contact" };
		// Indexed in topics order, from 0 for InteractiveExperience to 3 for Contact; the sequence
		// manager and the download manager below take the sequencers by these same indices.
		ValmevexARVideoSegmentSequencer[] sequencers = new ValmevexARVideoSegmentSequencer[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject seq = Child(presenter, "Segment_" + topics[i]);
			// Adds the clips first, so the Animation with both clips is on the object before the
			// sequencer and its manager are added.
			Clips(seq, "SegmentIntro", 0.5f, "SegmentOutro", 0.5f);
			ValmevexARVideoSegmentSequencer sequencer = seq.AddComponent<ValmevexARVideoSegmentSequencer>();
			sequencer.AnimManager = seq.AddComponent<AnimationSequenceManager>();
			sequencer.AnimationName_Intro = "SegmentIntro";
			sequencer.AnimationName_Outro = "SegmentOutro";
			// Each segment gets its own video child and controller, but all of them draw onto
			// groundVideo.
			sequencer.VideoManager = VideoOnTexture(seq, "SegmentVideo", groundVideo);
			sequencer.ARVideoMaterial = groundVideo;
			sequencer.ARCamera = arCamera;
			// All four share the one Skip object's renderer.
			sequencer.SkipRenderer = skip.renderer;
			sequencers[i] = sequencer;
		}

		// The topic buttons, each with its intro, idle and outro and its shadow.
		GameObject buttons = Child(presenter, "Buttons");
		ValmevexButtonManager buttonManager = buttons.AddComponent<ValmevexButtonManager>();
		buttonManager.PresentatorShadow = shadow.renderer;
		buttonManager.Buttons = new List<AccButtonDesc>();
		List<ParticleSystem> buttonParticles = new List<ParticleSystem>();
		for (int i = 0; i < 4; i++)
		{
			GameObject button = Child(buttons, "Button" + (i + 1), typeof(MeshRenderer), typeof(BoxCollider), typeof(ParticleSystem));
			// x = -3 + 2*i places the buttons at -3, -1, 1 and 3, 2 units below the origin.
			button.transform.localPosition = new Vector3(-3 + 2 * i, -2, 0);
			// Tags run from "acc_exar1" to "acc_exar4", numbered from 1 like the names.
			button.tag = "acc_exar" + (i + 1);
			button.layer = ValmevexButtonLayer;
			Clips(button, "Intro", 0.5f, "Idle", 1f, "Outro", 0.5f);
			GameObject buttonShadow = Child(button, "Shadow", typeof(MeshRenderer));
			// ButtonType is cast from the zero-based index, so Button1 gets the AccButton value 0
			// and Button4 the value 3.
			buttonManager.Buttons.Add(new AccButtonDesc { buttonName = "Button" + (i + 1), ButtonType = (AccButton)i, buttonAnimation = button.animation, buttonShadow = buttonShadow.renderer });
			// The particle system added with the button, kept in one list shared by the sequence
			// manager and the ground's events component.
			buttonParticles.Add(button.particleSystem);
		}

		GameObject trail = Child(presenter, "ParticleTrail", typeof(MeshRenderer));
		GameObject contactDetails = Child(presenter, "ContactDetails", typeof(MeshRenderer));
		contactDetails.transform.localPosition = new Vector3(0, 3, 0);
		GameObject transition = Child(presenter, "TransitionParticles", typeof(ParticleSystem));

		ValmevexSequenceManager sequenceManager = presenter.AddComponent<ValmevexSequenceManager>();
		sequenceManager.AvatarManager = avatarManager;
		sequenceManager.Sequencer_InteractiveExperience = sequencers[0];
		sequenceManager.Sequencer_GlobalInnovation = sequencers[1];
		sequenceManager.Sequencer_ElteraValmevexAlliance = sequencers[2];
		sequenceManager.Sequencer_Contact = sequencers[3];
		sequenceManager.ButtonLayers = 1 << ValmevexButtonLayer;
		sequenceManager.RayCam = arCamera;
		sequenceManager.AvatarRenderer = avatar.renderer;
		sequenceManager.AvatarRend = avatar.renderer;
		sequenceManager.AvatarShadow = shadow.renderer;
		sequenceManager.AvatarTransitionParticle = transition.particleSystem;
		sequenceManager.ButtonManager = buttonManager;
		sequenceManager.IntroGroundAnim = groundAnim;
		sequenceManager.Mat = groundVideo;
		// The contact details object is the only renderer listed for contacts; RSVP and Website
		// sit under content, outside the presenter.
		sequenceManager.RenderersForContacts = new List<Renderer> { contactDetails.renderer };
		sequenceManager.ButtonParticles = buttonParticles;
		sequenceManager.ParticleTrailPresenter = new List<Renderer> { trail.renderer };

		// Put on the ground object, the one whose Animation fires the Intro and FlipToVideo
		// events.
		ValmevexSequencerContents events = ground.AddComponent<ValmevexSequencerContents>();
		events.Avatar = avatarManager;
		events.SeqManager = sequenceManager;
		events.IconParticles = buttonParticles;
		ground.AddComponent<ValmevexIntroTickerSequencer>();

		// Tapped for the RSVP e-mail and the website.
		Child(content, "RSVP", typeof(EmailLinkObject)).transform.localPosition = new Vector3(-3, 3, 0);
		GameObject website = Child(content, "Website", typeof(WebsiteLinkObject));
		website.transform.localPosition = new Vector3(0, 3, 0);
		website.GetComponent<WebsiteLinkObject>().URLToOpen = "http://www.example.com/valmevex";
		// The tap manager uses the same AR camera as the segments and the sequence manager's
		// RayCam.
		new GameObject("Taps").AddComponent<TappableObjectManager>().mainCamera = arCamera;
		// Deactivated after all its children and components are set up; the download manager is
		// given it below as the content to activate on completion.
		presenter.SetActive(false);

		GameObject downloads = new GameObject("Downloads");
		ValmevexARVideoDownloadManager downloadManager = downloads.AddComponent<ValmevexARVideoDownloadManager>();
		downloadManager.ContentToActivateOnCompletion = presenter;
		downloadManager.AvatarManager = avatarManager;
		// Same index order as the sequence manager's four sequencers.
		downloadManager.InteractiveSequencer = sequencers[0];
		downloadManager.GlobalSequencer = sequencers[1];
		downloadManager.ElteraSequencer = sequencers[2];
		downloadManager.ContactSequencer = sequencers[3];

		GameObject buffer = new GameObject("Buffer");
		ValmevexBufferDisplay bufferDisplay = buffer.AddComponent<ValmevexBufferDisplay>();
		// Shares the download manager with the GUI.
		bufferDisplay.DownloadManager = downloadManager;
		bufferDisplay.ForegroundTransform = Child(buffer, "Bar").transform;
		bufferDisplay.TextMeshPercentage = Child(buffer, "Percentage", typeof(TextMesh)).GetComponent<TextMesh>();

		ValmevexGUI gui = new GameObject("GUI").AddComponent<ValmevexGUI>();
		gui.MarkerContent = content;
		gui.DownloadManager = downloadManager;
		// The overlay uses the same "FindTheMarker" texture name as the QualaRen module manager.
		gui.OverlayCombo = new AlignmentTextureCombo { alignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f), texture = Assets.Blank("FindTheMarker") };
	}
}
