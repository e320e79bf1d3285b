/*
 * Checks the AR_QualaRen mini-games and video features by starting each game with Play and
 * stepping time with wait, frames, click, key and hit commands. It covers whack-a-mole scoring and
 * difficulty, the dinosaur wall sequence and its restore, David's teleport with video on a
 * texture, a CMS video fetched through the download cache with its controls, and news video
 * managers that drive an animation matcher. Assertions read game fields, scene objects, the
 * TimeLabel text and the Lines output.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 25 to 28 and 34: whack-a-mole, the dinosaur wall and the videos of AR_QualaRen, and video on a texture.</summary>
public class ARVideoGamesTests : PlayerTest
{
	[Test]
	public void WhackAMoleHammerWhacksAMoleForAPointUntilTheTimerEnds()
	{
		ZALDEFENWhackAMole_App game = Play<ZALDEFENWhackAMole_App>("Moles");
		// A click, then the hit command touches a mole clone with the hammer head. Both the whack
		// sound and the mole-hit sound play, and the score becomes 1.
		Run("click 512 384", "frames 2", "hit HammerHead Mole(Clone)", "frames 2");

		Assert.That(Lines, Does.Contain("audio played: whack on whack"));
		Assert.That(Lines, Does.Contain("audio played: molehit_1 on molehit_1"));
		Assert.That(game.gameScore, Is.EqualTo(1));
		// After a further 60 second wait the game must report complete.
		Run("wait 60");
		Assert.That(game.gameComplete, Is.True);
	}

	[Test]
	public void WhackAMoleMolesLiveShorterInTheSecondHalfOnlyOfEachRound()
	{
		ZALDEFENWhackAMole_App game = Play<ZALDEFENWhackAMole_App>("Moles");
		// At 35 seconds the maximum speed is 3. After 30 more seconds and two clicks, the game is
		// not complete and the speeds are 2 and 5.
		Run("wait 35");
		Assert.That(game.DifficultySpeedMax, Is.EqualTo(3f));
		Run("wait 30", "click 460 345", "frames 2", "click 512 384", "frames 2");

		Assert.That(game.gameComplete, Is.False);
		Assert.That(game.DifficultySpeedMin, Is.EqualTo(2f));
		Assert.That(game.DifficultySpeedMax, Is.EqualTo(5f));
	}

	[Test]
	public void DinosaurWallTapPlaysTheGrowlsFootstepsAndRoarsWithTheCracksThenRestartsTheSequence()
	{
		Play<ZALDEFENDinosaur_App>("Dinosaur");
		// After two seconds the first growl has played and the capsule's local z has moved past
		// -5.
		Run("wait 2", "scene");
		Assert.That(Lines, Does.Contain("audio played: growl1 on growl1"));
		Assert.That(Named("Capsule").transform.localPosition.z, Is.GreaterThan(-5f));
		// The screen command refreshes what ScreenLines reads. The first glass crack shows along
		// with the roar, and the third crack shows five seconds later.
		Run("wait 8", "screen");
		Assert.That(Lines, Does.Contain("audio played: roar_zzzz on roar_zzzz"));
		Assert.That(ScreenLines(), Has.Some.Contains("\"glass1\""));
		Run("wait 5", "screen");
		Assert.That(ScreenLines(), Has.Some.Contains("\"glass3\""));
		// At the end, Finish is logged, no crack is on screen and the capsule is back below z
		// -4.5, ready for the sequence to start again.
		Run("wait 5", "screen");

		Assert.That(Lines, Does.Contain("Finish"));
		Assert.That(ScreenLines(), Has.None.Contains("glass"));
		Assert.That(Named("Capsule").transform.localPosition.z, Is.LessThan(-4.5f));
	}

	[Test]
	public void DinosaurWallIsRestoredPieceByPieceWhenTheGameIsMadeAgain()
	{
		Play<ZALDEFENDinosaur_App>("Dinosaur");
		// Losing the dinosaur marker, finding and losing the moles marker, and finding the
		// dinosaur again remakes the game. rock2 must then have its local position and scale
		// restored.
		Run("wait 2", "lost Dinosaur", "frames 2", "found Moles", "frames 2", "lost Moles", "frames 2", "found Dinosaur", "frames 2");

		Assert.That(Named("rock2").transform.localPosition, Is.EqualTo(new Vector3(2, 0, 0)));
		Assert.That(Named("rock2").transform.localScale, Is.EqualTo(Vector3.one * 3));
	}

	[Test]
	public void DavidTeleportsInOnATapPlaysHisVideoOnATextureAndTeleportsOutAtItsEnd()
	{
		ZALDEFENDavid_App game = Play<ZALDEFENDavid_App>("David");
		// Seven seconds cover the teleport-in and the start of the video.
		Run("wait 7");

		Assert.That(Lines, Does.Contain("audio played: teleportIn on teleportIn"));
		Assert.That(Lines, Does.Contain("movie played: ElteraGames/david.mp4 (on texture, from 0 s)"));
		Assert.That(Named("DavidVideo").renderer.enabled, Is.True);
		// The surface's main texture must be the very object returned by the spawned playback
		// clone, not just an equal texture.
		Assert.That(Named("DavidVideo").renderer.material.mainTexture, Is.SameAs(Named("VideoPlayback(Clone)").GetComponent<EEVideoPlaybackBehaviour>().GetVideoTexture()));
		// Twelve more seconds run the video to its end, which plays the teleport-out sound,
		// completes the game and hides the video surface.
		Run("wait 12");
		Assert.That(Lines, Does.Contain("audio played: teleportOut on teleportOut"));
		Assert.That(game.gameComplete, Is.True);
		Assert.That(Named("DavidVideo").renderer.enabled, Is.False);
	}

	/// <summary>From the app's start, with the Clever Australians row and its file from the CMS replacement's shipped data, to its marker found.</summary>
	void FindCleverAustralians()
	{
		// The returned CMS address is passed to SyncScene, so the sync and the video download go
		// to that server and appear in CmsLog.
		string cms = StartCms();
		Start("SyncScene", "--cms", cms);
		RunUntil(() => Application.loadedLevelName == "Main");
		Run("load AR_QualaRen", "frames 2", "found CleverAustralians", "wait 1");
	}

	/// <summary>
	/// Reads the label's text, which shows elapsed and total time as mm:ss / mm:ss.
	/// </summary>
	static string TimeLabel { get { return Named("TimeLabel").GetComponent<TextMesh>().text; } }

	[Test]
	public void CleverAustraliansVideoIsDownloadedThroughTheCacheThenPlaysWithItsControlsAndTimeLabel()
	{
		FindCleverAustralians();
		Assert.That(CmsLog, Has.Some.StartsWith("cms GET /cleveraustralians.mp4"));
		// The played path must lie under an EECache folder, so playback uses the cached file and
		// not the remote address.
		Assert.That(Lines, Has.Some.Matches("^movie played: .*/EECache/.*\\.mp4 \\(on texture, from 0 s\\)$"));
		Run("wait 2");
		Assert.That(TimeLabel, Is.EqualTo("00:02 / 02:00"));

		// Traced through the label: after 2 s of play it reads 00:02. After this click, 3 s later
		// it still reads 00:02, so play has paused. The next click jumps 10 s ahead to 00:12. The
		// next resumes play, reaching 00:14 after 2 s. The last returns to the start and plays,
		// reaching 00:01 after 1 s.
		Run("click 487 284", "wait 3");
		Assert.That(TimeLabel, Is.EqualTo("00:02 / 02:00"));
		Run("click 537 284", "frames 1");
		Assert.That(TimeLabel, Is.EqualTo("00:12 / 02:00"));
		Run("click 437 284", "wait 2");
		Assert.That(TimeLabel, Is.EqualTo("00:14 / 02:00"));
		Run("click 587 284", "wait 1");
		Assert.That(TimeLabel, Is.EqualTo("00:01 / 02:00"));
	}

	/// <summary>A video screen with its news manager and a one-shot animation matcher, put in place as in the editor.</summary>
	UIVideoPlaybackController VideoScreenWithOneShotMatcher()
	{
		Start("AR_QualaRen");
		// Each add command builds an object as the editor would, and @Name refers to another
		// object. IsOneShot together with OneShotAllowedToPlayAnimation should let the dance start
		// only once.
		Run("frames 2", "add Screen MeshRenderer", "add Screen UIVideoPlaybackController videoPlayerPrefab=Video/VideoPlayback",
			"add News NewsVideoManager_Vuforia VideoInterface=@Screen VideoName=ElteraGames/david.mp4 PlayAutomatically=true",
			"add Dancer AnimationSequenceManager",
			"add Matcher VideoAnimMatcher_ZALDEFENEdit VideoControllerToWatch=@News AnimationManagerToPlay=@Dancer AnimationNameToPlay=dance IsOneShot=true OneShotAllowedToPlayAnimation=true");
		return Named("Screen").GetComponent<UIVideoPlaybackController>();
	}

	[Test]
	public void VideoOnATexturePlaysOnRequestStartsItsOneShotAnimationOnceAndReachesItsEnd()
	{
		UIVideoPlaybackController screen = VideoScreenWithOneShotMatcher();
		Run("wait 3");
		Assert.That(Lines, Does.Contain("movie played: ElteraGames/david.mp4 (on texture, from 0 s)"));
		Assert.That(screen.CurrentMediaState, Is.EqualTo(VideoPlayerHelper.MediaState.PLAYING));
		Assert.That(Named("News").GetComponent<NewsVideoManager_Vuforia>().IsPlaying(), Is.True);
		Assert.That(Lines.Count(l => l == "Playing the anim: dance"), Is.EqualTo(1));

		// Even after key D and ten more seconds, the dance line still appears once. The video has
		// also finished and the manager is no longer playing.
		Run("key D", "wait 10");
		Assert.That(Lines.Count(l => l == "Playing the anim: dance"), Is.EqualTo(1));
		Assert.That(screen.VidFinished, Is.True);
		Assert.That(Named("News").GetComponent<NewsVideoManager_Vuforia>().IsPlaying(), Is.False);
	}

	[Test]
	public void VideoControllerPausesAndSeeksInSecondsOrByItsLength()
	{
		UIVideoPlaybackController screen = VideoScreenWithOneShotMatcher();
		Run("wait 3");
		Named("News").GetComponent<NewsVideoManager_Vuforia>().PauseRequest();
		Run("frames 2");
		Assert.That(screen.CurrentMediaState, Is.EqualTo(VideoPlayerHelper.MediaState.PAUSED));

		// A relative seek of 0.5 on the 12 s clip gives 6 s. Adding 2 s gives 8 s, which is 8/12,
		// about 0.667, as a relative position.
		Assert.That(screen.SetPlaybackPosition(0.5f, true), Is.True);
		Assert.That(screen.CurrentPlaybackPosition, Is.EqualTo(6f));
		screen.IncrementPlaybackPosition(2f);
		Assert.That(screen.CurrentPlaybackPosition, Is.EqualTo(8f));
		Assert.That(screen.CurrentRelativePlaybackPosition, Is.EqualTo(8f / 12f).Within(0.001f));
	}

	[Test]
	public void FullScreenNewsVideoStartsItsMatchedAnimationOnRequestAndEndsWhenThePluginReportsIt()
	{
		Start("AR_QualaRen");
		Run("frames 2", "add Full NewsVideoManager_Fullscreen VideoName=news.mp4", "add Dancer AnimationSequenceManager",
			"add Matcher VideoAnimMatcher VideoControllerToWatch=@Full AnimationManagerToPlay=@Dancer AnimationNameToPlay=dance");
		NewsVideoManager_Fullscreen video = Named("Full").GetComponent<NewsVideoManager_Fullscreen>();
		// PlayRequest is called directly. Two frames later the manager is playing and the plain
		// VideoAnimMatcher has started the dance. After key K and one frame, IsPlaying is false.
		video.PlayRequest();
		Run("frames 2");

		Assert.That(video.IsPlaying(), Is.True);
		Assert.That(Lines, Does.Contain("Playing the anim: dance"));
		Run("key K", "frames 1");
		Assert.That(video.IsPlaying(), Is.False);
	}
}
