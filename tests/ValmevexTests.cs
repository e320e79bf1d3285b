/*
 * Drives the app through scripted commands and checks its log lines and screen text to test the
 * presenter's states, the videos it plays, its sounds and the URLs that tapped objects open. Each
 * test starts with StartAtThePresenter, which sets cms. File needs cms to turn a video name into a
 * cached file path, and Played looks for that path in the log, so both work only after the start.
 * IdleAfterIntro then reports the marker found and waits for the idle state.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 35 and 45: the Valmevex presenter, and tapping objects for a website or an e-mail.</summary>
public class ValmevexTests : PlayerTest
{
	/// <summary>
	/// Every test expects each entry to have been downloaded. Skip(2).Take(4) picks the four
	/// alternate idles, woman_idleList1 to woman_idleList4.
	/// </summary>
	static readonly string[] Videos = { "woman_intro", "woman_idle", "woman_idleList1", "woman_idleList2", "woman_idleList3", "woman_idleList4", "woman_interactiveexperience", "woman_globalinnovation", "woman_elteravalmevexalliance", "woman_contact", "ar_interactive", "ar_globalinnovation", "ar_elteravalmevexalliance", "ar_contact" };
	/// <summary>
	/// Set by StartAtThePresenter and used as the prefix of every cache key in File.
	/// </summary>
	string cms;

	/// <summary>
	/// Looks up the manager again on each read, so it reports the current scene's state.
	/// </summary>
	static ValmevexAvatarManager.AvatarBehaviourType State { get { return Object.FindObjectOfType<ValmevexAvatarManager>().GetCurrentState(); } }

	/// <summary>The app from its start (synced from the CMS replacement, whose shipped rows point at its own files) to the presenter with its marker away.</summary>
	void StartAtThePresenter()
	{
		cms = StartCms();
		Start("SyncScene", "--cms", cms);
		RunUntil(() => Application.loadedLevelName == "Main");
		Run("load AR_Valmevex");
		RunUntil(() => GameObject.Find("Buffer") == null || !GameObject.Find("Buffer").activeSelf);
	}

	/// <summary>
	/// For "woman_idle" the key is cms followed by "valmevex_woman_idle.mp4".
	/// </summary>
	string File(string video) { return EEDownloadCache.EECacheEntry.FindCacheEntry(cms + "valmevex_" + video + ".mp4").filepath; }

	/// <summary>
	/// The path must be followed at once by " (on texture", so a log line naming a longer path does
	/// not count.
	/// </summary>
	bool Played(string video) { return Lines.Any(l => l.StartsWith("movie played: " + File(video) + " (on texture")); }

	void IdleAfterIntro()
	{
		Run("found Valmevex");
		RunUntil(() => State == ValmevexAvatarManager.AvatarBehaviourType.Idle && Played("woman_idle"), 15);
	}

	[Test]
	public void DownloadsThenIntroButtonsATopicItsSegmentAndSkipBackToIdle()
	{
		StartAtThePresenter();
		Assert.That(Videos.All(v => CmsLog.Contains("cms GET /valmevex_" + v + ".mp4 -> 200")), Is.True);
		Assert.That(Host.Objects.First(g => g.name == "Percentage").GetComponent<TextMesh>().text, Is.EqualTo("100%"));
		// Lets one frame run before the screen is read.
		Run("frames 1");
		Assert.That(ScreenLines(), Has.Some.Contains("FindTheMarker"), "the overlay while the marker is away");

		IdleAfterIntro();
		Assert.That(Played("woman_intro") && Played("woman_idle"), Is.True);
		Assert.That(ScreenLines(), Has.None.Contains("FindTheMarker"));
		Assert.That(Lines, Has.Member("audio played: Scan1 on Scan1"));
		Assert.That(Lines, Has.Member("animation cross-fade to ClearMarker over 0.3s on Ground"));
		Assert.That(Lines, Has.Member("audio played: Tap on Tap").And.Member("audio played: TickerBoard4 on TickerBoard4"), "the intro's events sound");

		Run("click 312 251");
		Assert.That(State, Is.EqualTo(ValmevexAvatarManager.AvatarBehaviourType.InteractiveExperience));
		RunUntil(() => Played("ar_interactive"), 15);
		Assert.That(Played("woman_interactiveexperience"), Is.True);
		Assert.That(Lines, Has.Member("animation cross-fade to FlipToVideo over 0.3s on Ground"));
		Assert.That(Lines, Has.Member("audio played: Whoosh2 on Whoosh2"));

		Run("click 712 584");
		Assert.That(Lines, Has.Member("audio played: Button3 on Button3"));
		Assert.That(State, Is.EqualTo(ValmevexAvatarManager.AvatarBehaviourType.Idle));

		// The second click lands one second into the topic, before its segment plays. The
		// assertions expect the state to stay the same and the Button3 count to stay at one.
		Run("click 312 251", "wait 1", "click 712 584");
		Assert.That(State, Is.EqualTo(ValmevexAvatarManager.AvatarBehaviourType.InteractiveExperience), "the Skip spot answers only while a segment plays");
		Assert.That(Lines.Count(l => l == "audio played: Button3 on Button3"), Is.EqualTo(1));
	}

	[Test]
	public void SegmentFollowsTopicsOneToThreeNotContactAndIdleAlternates()
	{
		StartAtThePresenter();
		IdleAfterIntro();
		RunUntil(() => Videos.Skip(2).Take(4).Any(Played), 10);
		Assert.That(Videos.Skip(2).Take(4).Any(Played), Is.True, "an alternate idle after the main idle");

		string[] buttons = { "click 445 251", "click 579 251" };
		string[] segments = { "ar_globalinnovation", "ar_elteravalmevexalliance" };
		// buttons[i] and segments[i] form pairs. Each pass waits for Idle again before the next
		// click.
		for (int i = 0; i < 2; i++)
		{
			Run(buttons[i]);
			RunUntil(() => Played(segments[i]), 15);
			Assert.That(Played(segments[i]), Is.True);
			RunUntil(() => State == ValmevexAvatarManager.AvatarBehaviourType.Idle, 10);
		}

		// Contact returns to Idle without a segment, and ar_contact must still be unplayed two
		// seconds later.
		Run("click 712 251");
		Assert.That(State, Is.EqualTo(ValmevexAvatarManager.AvatarBehaviourType.Contact));
		RunUntil(() => State == ValmevexAvatarManager.AvatarBehaviourType.Idle, 10);
		Assert.That(Played("woman_contact"), Is.True);
		Run("wait 2");
		Assert.That(Played("ar_contact"), Is.False);
	}

	[Test]
	public void TappingTheRsvpOpensTheEscapedMailAndTheWebsiteItsUrl()
	{
		StartAtThePresenter();
		// Finds the marker, then taps two objects on the lower row. The mail URL must have its
		// spaces escaped as %20.
		Run("found Valmevex", "frames 1", "click 312 584", "click 512 584");
		Assert.That(Lines, Has.Member("URL opened: mailto:rsvp.contact@innovation-centre.example?subject=Valmevex%20RSVP&body=I%20would%20like%20to%20join%20Valmevex%20at%20the%20new%20Valmevex%20Innovation%20Centre."));
		Assert.That(Lines, Has.Member("URL opened: http://www.example.com/valmevex"));
	}
}
