/*
 * Parses the lines that reach the log server into field maps and checks them. App start and marker
 * events share one session with consecutive counts, the install ID and a UTC timestamp. Empty
 * values are dropped, and a new session restarts the count. EEMonoAnalytics calls must turn into
 * the expected Flurry calls using the platform's key. NewLogs waits for the lines and groups them
 * by event name, because their order is not fixed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 49 and 50: the HTTP analytics path to the log server, and Flurry.</summary>
public class AnalyticsTests : PlayerTest
{
	static Dictionary<string, string> Fields(string line)
	{
		// Each log[x]=value pair becomes an entry keyed by its one-character name, so
		// log[e]=marker.used log[m]=marker1 gives e mapped to marker.used and m mapped to marker1.
		// A repeated key makes ToDictionary throw.
		return Regex.Matches(line, @"log\[(\w)\]=(\S*)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
	}

	/// <summary>The logs that arrive after the first before, by event name (they may arrive in any order).</summary>
	Dictionary<string, Dictionary<string, string>> NewLogs(int before, int count)
	{
		RunUntil(() => AnalyticsLog.Count >= before + count);
		// Groups by the e field and keeps the last line of each group, so a repeated event name
		// yields its latest line. A line without e throws KeyNotFoundException.
		return AnalyticsLog.Skip(before).Select(Fields).GroupBy(f => f["e"]).ToDictionary(g => g.Key, g => g.Last());
	}

	[Test]
	public void AppStartAndListenerEventsReachTheLogServerInOneSession()
	{
		int before = AnalyticsLog.Count;
		Start("SyncScene", "--cms", Unreachable);
		AnalyticsLoggerZALDEFEN_CSU.OnMarkerUsed("marker1");
		Dictionary<string, Dictionary<string, string>> logs = NewLogs(before, 2);

		Assert.That(logs.Keys, Is.SupersetOf(new[] { "app.started", "marker.used" }));
		Dictionary<string, string> started = logs["app.started"], used = logs["marker.used"];
		Assert.That(started["a"], Is.EqualTo("Main"));
		Assert.That(used["a"] + " " + used["m"], Is.EqualTo("CSU marker1"));
		// marker.used must count exactly one more than app.started, and both must carry the same
		// non-empty session value.
		Assert.That(int.Parse(used["n"]), Is.EqualTo(int.Parse(started["n"]) + 1));
		Assert.That(used["s"], Is.EqualTo(started["s"]).And.Not.Empty);
		Assert.That(used["d"], Is.EqualTo(PlayerPrefs.GetString("EEDBSync.InstallGUID")));
		// The time must be UTC to the second, in the form year-month-dayThh:mm:ssZ.
		Assert.That(used["t"], Does.Match(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\dZ$"));
	}

	[Test]
	public void EmptyValuesAreDroppedAndANewSessionRestartsTheCount()
	{
		Start("Empty");
		int before = AnalyticsLog.Count;
		ZALDEFENAnalytics.Log("Main", "first");
		EECustomAnalytics.StartSession();
		// Passing string.Empty drops the m field entirely. Because StartSession ran in between,
		// the count restarts at 0 and the session value changes.
		ZALDEFENAnalytics.Log("Main", "second", string.Empty);
		Dictionary<string, Dictionary<string, string>> logs = NewLogs(before, 2);

		Dictionary<string, string> first = logs["first"], second = logs["second"];
		Assert.That(second.ContainsKey("m"), Is.False);
		Assert.That(second["n"], Is.EqualTo("0"));
		Assert.That(second["s"], Is.Not.EqualTo(first["s"]));
	}

	[Test]
	public void MonoAnalyticsCallsReachFlurryWithThePlatformsKey()
	{
		Start("Empty", "--platform", "IPhonePlayer");
		EEMonoAnalytics.LogEvent("menu", "open");
		EEMonoAnalytics.LogEvent("tap", new Dictionary<string, string> { { "cube", "NEWS" } }, true);
		EEMonoAnalytics.EndTimedEvent("tap");
		Object.FindObjectOfType<EEMonoAnalytics>().SendMessage("OnApplicationPause", true);
		// On IPhonePlayer the iPhone key is used, and a two-part name is joined with a dot. The
		// pause sent here adds no line, whereas on the default platform below, pause and resume
		// end and restart the session.
		Assert.That(Lines.Where(l => l.StartsWith("flurry: ")), Is.EqualTo(new[]
		{
			"flurry: FlurryAndroid.onStartSession(YOUR_FLURRY_IPHONE_KEY, False, False)",
			"flurry: FlurryAndroid.logEvent(menu.open, False)",
			"flurry: FlurryAndroid.logEvent(tap, {cube=NEWS}, True)",
			"flurry: FlurryAndroid.endTimedEvent(tap)",
		}));

		// Cleared so that only the second run's Flurry lines are compared.
		Lines.Clear();
		Start("Empty");
		EEMonoAnalytics.LogEvent("menu");
		Object.FindObjectOfType<EEMonoAnalytics>().SendMessage("OnApplicationPause", true);
		Object.FindObjectOfType<EEMonoAnalytics>().SendMessage("OnApplicationPause", false);
		Assert.That(Lines.Where(l => l.StartsWith("flurry: ")), Is.EqualTo(new[]
		{
			"flurry: FlurryAndroid.onStartSession(YOUR_FLURRY_ANDROID_KEY, False, False)",
			"flurry: FlurryAndroid.logEvent(menu, False)",
			"flurry: FlurryAndroid.onEndSession()",
			"flurry: FlurryAndroid.onStartSession(YOUR_FLURRY_ANDROID_KEY, False, False)",
		}));
	}

	[Test]
	public void APlacedMonoAnalyticsStartsTheFlurrySession()
	{
		Start("Empty", "--platform", "IPhonePlayer");
		// Placing the component and running one frame is enough to start the session.
		Run("add Analytics EEMonoAnalytics", "frames 1");
		Assert.That(Lines, Has.Some.EqualTo("flurry: FlurryAndroid.onStartSession(YOUR_FLURRY_IPHONE_KEY, False, False)"));
	}
}
