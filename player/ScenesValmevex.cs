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
	static readonly string[] ValmevexSounds = { "AmbientMusic", "Button1", "Button3", "Dissolve2", "Dissolve3", "Scan1", "Whoosh2", "Tap", "TickerBoard1", "TickerBoard2", "TickerBoard3", "TickerBoard4" };
	const int ValmevexButtonLayer = 8;

	static GameObject Part(string name, Transform parent, Vector3 localPosition, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static Animation Clips(GameObject go, params object[] nameLengthPairs)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		for (int i = 0; i < nameLengthPairs.Length; i += 2)
		{
			string name = (string)nameLengthPairs[i];
			AnimationClip clip = new AnimationClip(name, (float)nameLengthPairs[i + 1]);
			if (name.EndsWith("Idle")) clip.wrapMode = WrapMode.Loop;
			anim.AddClip(clip, name);
		}
		return anim;
	}

	/// <summary>A video on a texture: the manager, its controller and the player prefab drawing onto the material.</summary>
	static NewsVideoManager_Vuforia VideoOnTexture(string name, Transform parent, Material material)
	{
		GameObject go = Part(name, parent, Vector3.zero);
		UIVideoPlaybackController controller = go.AddComponent<UIVideoPlaybackController>();
		controller.videoMaterials = new[] { material };
		controller.defaultVideoTex = Assets.Blank(name + "Default");
		controller.videoPlayerPrefab = Host.Prefab(() => new GameObject(name + "Player", typeof(MeshRenderer), typeof(EEVideoPlaybackBehaviour)));
		NewsVideoManager_Vuforia manager = go.AddComponent<NewsVideoManager_Vuforia>();
		manager.VideoInterface = controller;
		return manager;
	}

	[Scene("AR_Valmevex")]
	static void Valmevex()
	{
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
		GameObject content = Part("MarkerContent", marker.transform, Vector3.zero);
		handler.Content = new[] { content };
		GameObject presenter = Part("Presenter", content.transform, Vector3.zero);

		// The avatar: a video on its material, faded by its colour changer.
		GameObject avatar = Part("Avatar", presenter.transform, new Vector3(0, 1, 0), typeof(MeshRenderer));
		avatar.renderer.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "Avatar" };
		MaterialColorChanger_ZALDEFENEdit fader = avatar.AddComponent<MaterialColorChanger_ZALDEFENEdit>();
		fader.RendererToChange = avatar.renderer;
		fader.ActivateOnEnable = false;
		fader.Color1 = new Color(1, 1, 1, 0);
		fader.Color2 = Color.white;
		fader.RatePerSecond = 2f;
		GameObject shadow = Part("AvatarShadow", presenter.transform, Vector3.zero, typeof(MeshRenderer));
		ValmevexAvatarManager avatarManager = avatar.AddComponent<ValmevexAvatarManager>();
		avatarManager.AvatarMaterials = new[] { fader };
		avatarManager.VideoName_IdleBs = new List<string>();
		avatarManager.VideoManager = VideoOnTexture("AvatarVideo", avatar.transform, avatar.renderer.material);

		// The ground: its animation and the video material the segments play on.
		GameObject ground = Part("Ground", presenter.transform, new Vector3(0, -1, 0), typeof(MeshRenderer));
		Animation groundClips = Clips(ground, "Intro", 1f, "ClearMarker", 1f, "TileIdle", 2f, "FillMarker", 1f, "FlipToVideo", 1f, "FlipToMarker", 1f);
		// The clips' events, as the ground's animations call the sequencers' sound and fade methods.
		string[] introEvents = { "PlayTap", "FireTickerBoard1", "FireTickerBoard2", "FireTickerBoard3", "FireTickerBoard4", "fadePresenter_Start" };
		for (int i = 0; i < introEvents.Length; i++) groundClips.GetClip("Intro").AddEvent(new AnimationEvent { time = 0.1f + i * 0.15f, functionName = introEvents[i] });
		groundClips.GetClip("FlipToVideo").AddEvent(new AnimationEvent { time = 0.1f, functionName = "fireSwoosh" });
		ground.GetComponent<Animation>().playAutomatically = false;
		AnimationSequenceManager_ZALDEFENEdit groundAnim = ground.AddComponent<AnimationSequenceManager_ZALDEFENEdit>();
		Material groundVideo = new Material(Shader.Find("Unlit/Texture")) { name = "GroundVideo" };

		GameObject skip = Part("Skip", presenter.transform, new Vector3(3, 3, 0), typeof(MeshRenderer), typeof(BoxCollider));
		string[] topics = { "InteractiveExperience", "GlobalInnovation", "ElteraValmevexAlliance", "Contact" };
		ValmevexARVideoSegmentSequencer[] sequencers = new ValmevexARVideoSegmentSequencer[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject seq = Part("Segment_" + topics[i], presenter.transform, Vector3.zero);
			Clips(seq, "SegmentIntro", 0.5f, "SegmentOutro", 0.5f);
			seq.GetComponent<Animation>().playAutomatically = false;
			ValmevexARVideoSegmentSequencer sequencer = seq.AddComponent<ValmevexARVideoSegmentSequencer>();
			sequencer.AnimManager = seq.AddComponent<AnimationSequenceManager>();
			sequencer.AnimationName_Intro = "SegmentIntro";
			sequencer.AnimationName_Outro = "SegmentOutro";
			sequencer.VideoManager = VideoOnTexture("SegmentVideo", seq.transform, groundVideo);
			sequencer.ARVideoMaterial = groundVideo;
			sequencer.ARCamera = arCamera;
			sequencer.SkipRenderer = skip.renderer;
			sequencers[i] = sequencer;
		}

		// The topic buttons, each with its intro, idle and outro and its shadow.
		GameObject buttons = Part("Buttons", presenter.transform, Vector3.zero);
		ValmevexButtonManager buttonManager = buttons.AddComponent<ValmevexButtonManager>();
		buttonManager.PresentatorShadow = shadow.renderer;
		buttonManager.Buttons = new List<AccButtonDesc>();
		List<ParticleSystem> buttonParticles = new List<ParticleSystem>();
		for (int i = 0; i < 4; i++)
		{
			GameObject button = Part("Button" + (i + 1), buttons.transform, new Vector3(-3 + 2 * i, -2, 0), typeof(MeshRenderer), typeof(BoxCollider), typeof(ParticleSystem));
			button.tag = "acc_exar" + (i + 1);
			button.layer = ValmevexButtonLayer;
			Clips(button, "Intro", 0.5f, "Idle", 1f, "Outro", 0.5f).playAutomatically = false;
			GameObject buttonShadow = Part("Shadow", button.transform, Vector3.zero, typeof(MeshRenderer));
			buttonManager.Buttons.Add(new AccButtonDesc { buttonName = "Button" + (i + 1), ButtonType = (AccButton)i, buttonAnimation = button.animation, buttonShadow = buttonShadow.renderer });
			buttonParticles.Add(button.particleSystem);
		}

		GameObject trail = Part("ParticleTrail", presenter.transform, Vector3.zero, typeof(MeshRenderer));
		GameObject contactDetails = Part("ContactDetails", presenter.transform, new Vector3(0, 3, 0), typeof(MeshRenderer));
		GameObject transition = Part("TransitionParticles", presenter.transform, Vector3.zero, typeof(ParticleSystem));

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
		sequenceManager.RenderersForContacts = new List<Renderer> { contactDetails.renderer };
		sequenceManager.ButtonParticles = buttonParticles;
		sequenceManager.ParticleTrailPresenter = new List<Renderer> { trail.renderer };

		ValmevexSequencerContents events = ground.AddComponent<ValmevexSequencerContents>();
		events.Avatar = avatarManager;
		events.SeqManager = sequenceManager;
		events.IconParticles = buttonParticles;
		ground.AddComponent<ValmevexIntroTickerSequencer>();

		// Tapped for the RSVP e-mail and the website.
		Part("RSVP", content.transform, new Vector3(-3, 3, 0), typeof(EmailLinkObject));
		Part("Website", content.transform, new Vector3(0, 3, 0), typeof(WebsiteLinkObject)).GetComponent<WebsiteLinkObject>().URLToOpen = "http://www.example.com/valmevex";
		new GameObject("Taps").AddComponent<TappableObjectManager>().mainCamera = arCamera;
		presenter.SetActive(false);

		GameObject downloads = new GameObject("Downloads");
		ValmevexARVideoDownloadManager downloadManager = downloads.AddComponent<ValmevexARVideoDownloadManager>();
		downloadManager.ContentToActivateOnCompletion = presenter;
		downloadManager.AvatarManager = avatarManager;
		downloadManager.InteractiveSequencer = sequencers[0];
		downloadManager.GlobalSequencer = sequencers[1];
		downloadManager.ElteraSequencer = sequencers[2];
		downloadManager.ContactSequencer = sequencers[3];

		GameObject buffer = new GameObject("Buffer");
		ValmevexBufferDisplay bufferDisplay = buffer.AddComponent<ValmevexBufferDisplay>();
		bufferDisplay.DownloadManager = downloadManager;
		bufferDisplay.ForegroundTransform = Part("Bar", buffer.transform, Vector3.zero).transform;
		bufferDisplay.TextMeshPercentage = Part("Percentage", buffer.transform, Vector3.zero, typeof(TextMesh)).GetComponent<TextMesh>();

		ValmevexGUI gui = new GameObject("GUI").AddComponent<ValmevexGUI>();
		gui.MarkerContent = content;
		gui.DownloadManager = downloadManager;
		gui.OverlayCombo = new AlignmentTextureCombo { alignment = Align(0.5f, 0.5f, 1, 1, 0.5f, 0.5f), texture = Assets.Blank("FindTheMarker") };
	}
}
