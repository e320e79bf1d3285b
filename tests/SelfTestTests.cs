/*
 * Checks the in-app NUnit runner in two ways. The Tests scene prints each fixture result and a
 * pass/fail total. The WELTERENRunTests component runs the same fixtures either at the end of its
 * first frame or from an on-screen button. Expected result lines are matched in order, with other
 * output ignored.
 */
using System.Linq;
using NUnit.Framework;

/// <summary>Job 2: the in-app self-tests of the Tests scene, and WELTERENRunTests in its timings.</summary>
public class SelfTestTests : PlayerTest
{
	static readonly string[] Results =
	{
		"EEDBSyncTest.EEDBSyncTest_FailTest: Passed",
		"EEDBSyncTest.EEDBSyncTest_RecordTest: Passed",
		"EEDBRecordTest.EEDBRecordTest_Functionality: Passed",
		"3 passed, 0 failed",
	};

	[Test]
	public void TestSceneRunsBothFixturesAndPrintsEachResultAndTheTotals()
	{
		Start("Tests");
		Assert.That(Lines.Where(Results.Contains), Is.EqualTo(Results));
	}

	[Test]
	public void RunTestsComponentRunsEveryFixtureAtTheEndOfTheFirstFrameOrOnItsButton()
	{
		Start("Tests");
		// Lines are cleared so only the component's run is checked. No total may appear before a
		// frame has passed.
		Lines.Clear();
		Run("add Runner WELTERENRunTests testMethod=EndOfFirstFrame");
		Assert.That(Lines, Has.No.Member("3 passed, 0 failed"));
		Run("frames 1");
		Assert.That(Lines.Where(Results.Contains), Is.EqualTo(Results));

		Lines.Clear();
		// The click at 500 700 must run nothing; only the click at 100 700 reaches the button.
		Run("add Button WELTERENRunTests testMethod=OnGUI", "frames 2", "click 500 700");
		Assert.That(Lines, Has.No.Member("3 passed, 0 failed"));
		Run("click 100 700");
		Assert.That(Lines.Where(Results.Contains), Is.EqualTo(Results));
	}

	/// <summary>
	/// Explicit keeps this always-failing fixture out of normal runs. The test below passes it to
	/// the runner directly.
	/// </summary>
	[Explicit("run by EENUnitLiteUnityRunner in the test below")]
	public class FailingFixture
	{
		[Test] public void Fails() { Assert.That(1, Is.EqualTo(2), "one is not two"); }
	}

	[Test]
	public void RunnerReportsAFailedAssertionAndCountsIt()
	{
		Start("Empty");
		EENUnitLiteUnityRunner.RunTests(new[] { typeof(FailingFixture) }, null);
		Assert.That(Lines.Any(l => l.StartsWith("ERROR: FailingFixture.Fails: Failed: one is not two")));
		// The failure is reported with its assertion message, and the totals line, printed last,
		// counts it.
		Assert.That(Lines.Last(), Is.EqualTo("0 passed, 1 failed"));
	}
}
