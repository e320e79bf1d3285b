/*
 * Drives the AR_QualaRen scene with scripted commands (marker found and lost, clicks, waits, key
 * presses and held mouse input) and checks how the AR host and its games respond. Each test starts
 * the scene fresh and lets two frames pass before the first marker command. Results are then read
 * from spawned clones found by name or through Host.Objects, from printed Lines and from
 * ScreenLines. The Tiles and AimAt helpers let the tic-tac-toe tests choose a board square: the
 * camera is pointed at a tile, then a fixed screen point is clicked.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 18, 20, 21 and 29: the AR game host with its services, tic-tac-toe and the penalty shoot-out.</summary>
public class QualaRenTests : PlayerTest
{
	[Test]
	public void FoundMarkerSpawnsItsGameLostHidesItAndLeavingRestoresTime()
	{
		Start("AR_QualaRen");
		Run("frames 2", "found TicTacToe", "frames 2");
		GameObject game = Named("TicTacToe(Clone)");
		// The spawned game must sit under its marker's target. While a game is shown, the scene
		// quitter is disabled.
		Assert.That(game.transform.parent, Is.EqualTo(Named("TicTacToeTarget").transform));
		Assert.That(Object.FindObjectOfType<SceneQuitter>().enabled, Is.False);

		// Losing the marker hides the game without destroying it. The same reference becomes
		// inactive, and the quitter is enabled again.
		Run("lost TicTacToe");
		Assert.That(game.activeInHierarchy, Is.False);
		Assert.That(Object.FindObjectOfType<SceneQuitter>().enabled, Is.True);
		Run("found TicTacToe");
		Assert.That(game.activeInHierarchy, Is.True);
		// Refinding must reuse the hidden clone. A count above one would mean a second instance
		// had been spawned.
		Assert.That(Host.Objects.Count(g => g.name == "TicTacToe(Clone)"), Is.EqualTo(1));

		Run("lost TicTacToe");
		// The time scale is forced away from 1 before Escape. The next assertion then shows that
		// leaving for Main resets it.
		Time.timeScale = 0.0001f;
		Run("key Escape", "frames 1");
		Assert.That(Application.loadedLevelName, Is.EqualTo("Main"));
		Assert.That(Time.timeScale, Is.EqualTo(1f));
	}

	/// <summary>
	/// Sorted by tileID so that an index names the same tile on every call. FindObjectsOfType
	/// returns objects in no fixed order.
	/// </summary>
	Tile[] Tiles { get { return Object.FindObjectsOfType<Tile>().OrderBy(t => t.tileID).ToArray(); } }

	/// <summary>
	/// The tests always click the same screen point, so turning the camera is how they choose the
	/// tile that point hits.
	/// </summary>
	void AimAt(Tile tile) { Camera.main.transform.LookAt(tile.transform.position); }

	[Test]
	public void TicTacToeTakesXAtTheViewsCentreAndOAnswersButNotTheOtherWayRound()
	{
		Start("AR_QualaRen");
		// The board is used only after the opening wait, click and wait. The nine-tile assertion
		// confirms it is in place.
		Run("frames 2", "found TicTacToe", "wait 3", "click 500 400", "wait 3");
		Assert.That(Tiles.Length, Is.EqualTo(9));
		AimAt(Tiles[4]);
		Run("click 500 400", "frames 5");
		// Player id 1 is X, the first mover. The cross_drop line shows the placement played its
		// clip.
		Assert.That(Tiles[4].playerIdAssigned, Is.EqualTo(1));
		Assert.That(Lines, Has.Member("audio played: cross_drop on cross_drop"));

		AimAt(Tiles[0]);
		UILabel turn = Object.FindObjectOfType<TicTacToeController>().turnAnnouncerTextField;
		// The click is sent only once the announcer reads O's Turn. That click must add no second
		// X, while exactly one O appears.
		RunUntil(() => turn.text == "O's Turn", 5);
		Run("click 500 400");
		RunUntil(() => Tiles.Count(t => t.playerIdAssigned == 2) == 1, 5);
		Assert.That(Tiles.Count(t => t.playerIdAssigned == 1), Is.EqualTo(1), "no X during O's turn");
		Assert.That(Tiles.Count(t => t.playerIdAssigned == 2), Is.EqualTo(1));
	}

	[Test]
	public void ARefoundMarkerShowsItsGameAsItWasBeforeItWasLost()
	{
		Start("AR_QualaRen");
		Run("frames 2", "found TicTacToe", "wait 3", "click 500 400", "wait 3");
		AimAt(Tiles[4]);
		// After one X is placed, the marker is lost and found again. The refound board must show
		// exactly the X and the O answer, and nothing whose name ends in Solved.
		Run("click 500 400", "wait 3", "lost TicTacToe", "found TicTacToe", "frames 1");
		string[] shown = Host.Objects.Where(g => g.activeInHierarchy && (g.name == "X" || g.name == "O" || g.name.EndsWith("Solved"))).Select(g => g.name).ToArray();
		Assert.That(shown, Is.EquivalentTo(new[] { "X", "O" }));
	}

	[Test]
	public void ShootoutKicksOnAPressScoresInTheNetAndKeepsTheBestScore()
	{
		Start("AR_QualaRen");
		// A click after the Shootout marker is found starts the game. The power bar may take up to
		// five seconds to appear.
		Run("frames 2", "found Shootout", "wait 2", "click 500 400");
		Controller controller = Object.FindObjectOfType<Controller>();
		Assert.That(controller.HasGameStarted, Is.True);
		RunUntil(() => Named("PowerBar").activeSelf, 5);

		// The press is held through five seconds of play before release. Only one launch ball line
		// may be printed for the whole press.
		Input.Mouse(true, 500, 400);
		Run("wait 5");
		Input.Mouse(false, 500, 400);
		Run("frames 1");
		Assert.That(Lines.Count(l => l == "launch ball"), Is.EqualTo(1), "a held press kicks once");

		GameObject ball = Host.Objects.First(g => g.name == "Ball(Clone)" && g.GetComponent<Rigidbody>() != null);
		// The ball is moved to a known point. This lets the test check that the goal message
		// spawned on entering the Net appears at that same position.
		ball.transform.position = new Vector3(1, 2, 3);
		Run("enter Net Ball(Clone)", "frames 1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"1pts\""));
		Assert.That(Named("GoalMessage(Clone)").transform.position, Is.EqualTo(new Vector3(1, 2, 3)));
		Assert.That(controller._goalScoredEffect.goalEffect1.isPlaying, Is.True);

		// After a long wait and another click the game ends. The best score of 1 is then in
		// PlayerPrefs, and gravity is the scene's own value.
		Run("wait 30", "click 500 400");
		RunUntil(() => Lines.Contains("GAME OVER"), 15);
		Assert.That(Lines, Has.Member("GAME OVER"));
		Assert.That(PlayerPrefs.GetInt("PenaltyShootout"), Is.EqualTo(1));
		Assert.That(Physics.gravity, Is.EqualTo(new Vector3(0, 0, -10)));

		// Physics.gravity is a global setting that outlives the scene, so leaving must put the
		// default back.
		Run("lost Shootout", "key Escape", "frames 1");
		Assert.That(Physics.gravity, Is.EqualTo(new Vector3(0, -9.81f, 0)), "the scene's gravity ends with the scene");
	}

	[Test]
	public void SoundsPlayByNameFromResourcesPauseAndStop()
	{
		Start("AR_QualaRen");
		Run("frames 2");
		// Clips are played by name alone. The log shows each played on an object named after its
		// clip, with the second looping.
		SoundManager.PlayClip("boo");
		SoundManager.PlayClip("CrowdLoop", true);
		Run("frames 2");
		Assert.That(Lines, Has.Member("audio played: boo on boo").And.Member("audio played: CrowdLoop (loop) on CrowdLoop"));
		SoundManager.PauseAll();
		Run("frames 1");
		Assert.That(Lines, Has.Member("audio paused: CrowdLoop on CrowdLoop"));
		// DestroyAll must remove the named object within a couple of frames.
		SoundManager.DestroyAll();
		Run("frames 2");
		Assert.That(Named("CrowdLoop"), Is.Null);
	}

	[Test]
	public void HostCreatesTheFoundGamePausesItWhenLostAndShowsTheScoreSummary()
	{
		Start("AR_QualaRen");
		Run("frames 2", "found Basketball", "frames 2");
		// The host singleton holds the game for the found marker. The score added here is what
		// losing the marker stores.
		TECARGameModuleManager host = TECARGameModuleManager.Instance;
		Assert.That(host.CurrentARGAme, Is.InstanceOf<ZALDEFENBasketball_App>());
		Assert.That(host.CurrentARGAme.isActive, Is.True);
		host.AddToCurrentGameScore(3);

		Run("lost Basketball");
		// Losing the marker does several things: it sets the asserted paused time scale,
		// deactivates the game, saves its score of 3 under its PlayerPrefs key and shows the
		// FindTheMarker prompt.
		Assert.That(Time.timeScale, Is.EqualTo(0.0001f));
		Assert.That(host.CurrentARGAme.isActive, Is.False);
		Assert.That(PlayerPrefs.GetInt("QualaRen_zaldefenAR__4"), Is.EqualTo(3));
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"FindTheMarker\""));

		// The button clicked is the one with an empty label. Clicking it brings up the summary row
		// holding the basketball score.
		ClickWidget(l => l.StartsWith("button") && l.EndsWith("\"\""));
		Run("wait 1");
		Assert.That(ScreenLines(), Has.Some.Contains("BASKETBALL SHOOTOUT \t | \t3"));

		// Refinding the same marker undoes the pause.
		Run("found Basketball");
		Assert.That(Time.timeScale, Is.EqualTo(1f));
		Assert.That(host.CurrentARGAme.isActive, Is.True);
	}

	[Test]
	public void AnotherMarkerFoundLeavesTheLostMarkersGamePausedAndItsOwnGamePlays()
	{
		Start("AR_QualaRen");
		// Basketball is started and lost, then TicTacToe is found and started. The paused
		// basketball game must stay inactive while the new board still accepts an X.
		Run("frames 2", "found Basketball", "wait 2", "click 512 384", "wait 2", "lost Basketball", "found TicTacToe", "wait 3", "click 500 400", "wait 3");
		Assert.That(TECARGameModuleManager.Instance.CurrentARGAme.isActive, Is.False);
		// The affirm sound is expected exactly once over this whole sequence.
		Assert.That(Lines.Count(l => l == "audio played: affirm on affirm"), Is.EqualTo(1));
		AimAt(Tiles[4]);
		Run("click 500 400", "frames 5");
		Assert.That(Tiles[4].playerIdAssigned, Is.EqualTo(1));
	}

	[Test]
	public void ANewMarkersGameRunsAndLosingTheOldMarkerLeavesItRunning()
	{
		Start("AR_QualaRen");
		// Pirate becomes the current game before Basketball is lost. Losing the older marker must
		// then neither pause the running game, change the time scale nor show the prompt.
		Run("frames 2", "found Basketball", "frames 2", "found Pirate", "frames 2", "lost Basketball", "frames 1");
		Assert.That(TECARGameModuleManager.Instance.CurrentARGAme.isActive, Is.True);
		Assert.That(Time.timeScale, Is.EqualTo(1f), "the replaced game's pause ends with it");
		Assert.That(ScreenLines(), Has.None.EndsWith("\"FindTheMarker\""));
	}
}
