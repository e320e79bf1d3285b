using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Starts the player in-process on a scene with a fresh data folder and keeps what it prints.</summary>
public abstract class PlayerTest
{
	protected List<string> Lines;
	protected CmsServer Cms;
	/// <summary>A CMS address where nothing listens.</summary>
	protected const string Unreachable = "http://127.0.0.1:1/";
	string data;

	[SetUp]
	public void CaptureOutput()
	{
		Lines = new List<string>();
		Host.Output = Lines.Add;
		data = Path.Combine(Path.GetTempPath(), "player-test-" + System.Guid.NewGuid().ToString("N"));
	}

	[TearDown]
	public void EndRun()
	{
		Host.Reset();
		if (Cms != null) Cms.Stop();
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	static CmsServer analytics;
	/// <summary>One analytics server for the whole run, as the app keeps one analytics instance for its whole run.</summary>
	protected static CmsServer Analytics
	{
		get
		{
			if (analytics == null)
			{
				string dir = Path.Combine(Path.GetTempPath(), "player-analytics-" + System.Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				analytics = CmsServer.Start(dir);
			}
			return analytics;
		}
	}

	/// <summary>The analytics logs received so far, a line each.</summary>
	protected static List<string> AnalyticsLog { get { lock (Analytics.Log) return Analytics.Log.Where(l => l.StartsWith("analytics ")).ToList(); } }

	protected void Start(string scene, params string[] options)
	{
		Player.Start(new[] { scene, "--data", data, "--analytics", Analytics.BaseUrl + "logs" }.Concat(options).ToArray());
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands) Player.Command(c);
	}

	/// <summary>Runs frames until the condition holds, for at most the given game seconds.</summary>
	protected void RunUntil(System.Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++) Run("frames 1");
	}

	protected string DataFolder { get { return data; } }

	/// <summary>Clicks the middle of a GUI rect given by its left, top and size (GUI coordinates, y down).</summary>
	protected void ClickGUI(float x, float y, float width, float height)
	{
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", x + width / 2, UnityEngine.Screen.height - (y + height / 2)));
	}

	/// <summary>Clicks the first widget of the last frame whose line ends with the given text.</summary>
	protected void ClickWidget(string ending) { ClickWidget(l => l.EndsWith(ending)); }

	protected void ClickWidget(System.Func<string, bool> which)
	{
		string line = ScreenLines().First(which);
		float[] r = line.Substring(line.IndexOf('(') + 1, line.IndexOf(')') - line.IndexOf('(') - 1).Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		ClickGUI(r[0], r[1], r[2], r[3]);
	}

	protected static GameObject Named(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }

	/// <summary>Finds an AR game's marker in AR_QualaRen and taps the instructions away.</summary>
	protected T Play<T>(string marker) where T : TECARGame
	{
		Start("AR_QualaRen");
		Run("frames 2", "found " + marker, "wait 2", "click 512 384", "frames 2");
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>Starts the CMS replacement on a free port, on a copy of its shipped data, with extra rows per model.</summary>
	protected string StartCms(params (string model, string rows)[] extra)
	{
		string cmsData = Path.Combine(data, "cms");
		Directory.CreateDirectory(Path.Combine(cmsData, "files"));
		string shipped = Path.Combine(System.AppContext.BaseDirectory, "cms-data");
		foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
			File.Copy(f, Path.Combine(cmsData, Path.GetRelativePath(shipped, f)));
		foreach (var (model, rows) in extra) File.WriteAllText(Path.Combine(cmsData, model + ".json"), rows);
		Cms = CmsServer.Start(cmsData);
		return Cms.BaseUrl;
	}

	protected List<string> CmsLog { get { lock (Cms.Log) return Cms.Log.ToList(); } }

	/// <summary>The last frame's GUI, a line a widget, as the screen command prints it.</summary>
	protected string[] ScreenLines() { return GUI.LastFrame; }
}
