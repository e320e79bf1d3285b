/*
 * Each test starts one AR game through Play and drives it with the host's text commands: clicks at
 * screen points, waits in seconds, frame steps, trigger entries, collisions and a lost trackable.
 * It then checks the game's score and completion flags, the printed sound lines and the objects in
 * the scene.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 22 to 28 and 34: the AR games on the game host of AR_QualaRen, and video on a texture.</summary>
public class ARGamesTests : PlayerTest
{
	[Test]
	public void BasketballScoresABallThroughBothHoopChecksUntilTheCountdownEndsAndKeepsTheBestWhenPlayedAgain()
	{
		ZALDEFENBasketball_App game = Play<ZALDEFENBasketball_App>("Basketball");
		// The ball clone enters both hoop checks in order, then two frames run, and the test
		// expects that pair to count as one point.
		Run("click 512 384", "wait 3", "enter HoopCheck1 Basketball(Clone)", "enter HoopCheck2 Basketball(Clone)", "frames 2");

		Assert.That(game.gameScore, Is.EqualTo(1));
		Assert.That(Lines, Does.Contain("audio played: swish on swish"));
		Run("wait 30");
		Assert.That(game.gameComplete, Is.True);

		// The button starts a second round that enters no hoop, so the stored best must stay at
		// the first round's 1.
		ClickWidget(l => l.StartsWith("button"));
		Run("wait 3", "click 512 384", "wait 1", "lost Basketball");
		Assert.That(PlayerPrefs.GetInt("QualaRen_zaldefenAR__4"), Is.EqualTo(1));
	}

	[Test]
	public void BasketballGetsANewBallWhenTheThrownOneTimesOut()
	{
		Play<ZALDEFENBasketball_App>("Basketball");
		Run("click 512 384", "wait 6", "click 512 384", "wait 3");

		// Two Whoosh lines show that both clicks threw a ball, the second after the first had
		// timed out within the six seconds.
		Assert.That(Lines.Count(l => l == "audio played: Whoosh on Whoosh"), Is.EqualTo(2));
		Assert.That(Named("Basketball(Clone)").GetComponent<BasketballBall>().bThrown, Is.True);
	}

	[Test]
	public void PirateCannonSinksShipsOnceEachAndTheLastSunkShipEndsTheGame()
	{
		ZALDEFENPirateShootout_App game = Play<ZALDEFENPirateShootout_App>("Pirate");
		// The Water hit scores nothing, and the second hit on ship1 must neither score again nor
		// add a second Sinking clone.
		Run("wait 2", "click 512 384", "hit CannonBall(Clone) Water", "wait 2", "click 512 384", "hit CannonBall(Clone) ship1", "wait 2", "click 512 384", "hit CannonBall(Clone) ship1", "frames 2");
		Assert.That(game.gameScore, Is.EqualTo(1), "a sunk ship is not hit again");
		Assert.That(Host.Objects.Count(g => g.name == "Sinking(Clone)"), Is.EqualTo(1));
		Run("wait 2", "click 512 384", "hit CannonBall(Clone) ship2", "frames 2");

		Assert.That(Named("Splash(Clone)"), Is.Not.Null);
		Assert.That(Lines.Count(l => l == "audio played: ship_crash on ship_crash"), Is.EqualTo(3));
		Assert.That(game.gameScore, Is.EqualTo(2));
		Assert.That(game.gameComplete, Is.True);
	}

	[Test]
	public void PirateCannonWaitsBetweenShotsAndANewRoundPutsTheShipsBack()
	{
		Play<ZALDEFENPirateShootout_App>("Pirate");
		Run("wait 2", "click 512 384", "click 512 384", "hit CannonBall(Clone) ship1", "wait 2", "click 512 384", "hit CannonBall(Clone) ship2", "wait 1", "click 460 345", "frames 2");

		// Three clicks at the cannon give only two canon sounds, because the second click comes
		// with no wait after the first and fires nothing.
		Assert.That(Lines.Count(l => l == "audio played: canon on canon"), Is.EqualTo(2));
		Assert.That(Named("ship1").transform.parent.name, Is.EqualTo("ShipHolder1"));
		Assert.That(Named("ship2").transform.position, Is.EqualTo(new Vector3(2, 0, 6)));
	}

	[Test]
	public void TargetRangeBaseballKnocksATargetDownForAPointOnceFadesAwayAndTheCountdownEnds()
	{
		ZALDEFENTargetPractice_App game = Play<ZALDEFENTargetPractice_App>("TargetRange");
		Run("wait 1", "click 512 384", "click 512 384", "hit Baseball(Clone) Target1", "wait 2");

		// Two clicks with no wait between them throw only once.
		Assert.That(Lines.Count(l => l == "audio played: Whoosh2 on Whoosh2"), Is.EqualTo(1));
		Assert.That(game.gameScore, Is.EqualTo(1));
		Assert.That(Named("Target1").transform.eulerAngles.z, Is.EqualTo(270).Within(1));
		Run("wait 3");
		Assert.That(Named("Baseball(Clone)"), Is.Null, "the faded ball is gone");
		Run("click 512 384", "hit Baseball(Clone) Target1", "frames 2");
		Assert.That(game.gameScore, Is.EqualTo(1), "a target already down");
		Run("wait 30");
		Assert.That(game.gameComplete, Is.True);
	}
}
