using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Starts the player in-process on a scene with a fresh data folder and keeps what it prints.</summary>
public abstract class PlayerTest
{
	protected List<string> Lines;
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
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	protected void Start(string scene, params string[] options)
	{
		Player.Start(new[] { scene, "--data", data }.Concat(options).ToArray());
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands) Player.Command(c);
	}

	protected string DataFolder { get { return data; } }
}
