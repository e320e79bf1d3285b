// The scene table: each scene's GameObjects, components and inspector values, built in code.
using System;
using System.Collections.Generic;
using SimpleSQL;
using UnityEngine;

public static class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Empty", Empty },
		{ "Tests", Tests },
	};

	public static bool Build(string name)
	{
		Action build;
		if (!table.TryGetValue(name, out build)) return false;
		build();
		return true;
	}

	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		return go;
	}

	/// <summary>A camera only: for library components put in place with the add command.</summary>
	static void Empty()
	{
		MainCamera();
	}

	/// <summary>The in-app self-tests: a database, a sync with its decoder, and EETestApp.</summary>
	static void Tests()
	{
		MainCamera();
		new GameObject("Database").AddComponent<SimpleSQLManager>().workingName = "tests.bytes";
		GameObject syncObject = new GameObject("Sync");
		EEDBSync sync = syncObject.AddComponent<EEDBSync>();
		sync.decoder = syncObject.AddComponent<EEDecoder_SimpleSQL>();
		sync.map = new EEDBSync.ModelToClassMapping[0];
		new GameObject("TestApp").AddComponent<EETestApp>();
	}
}
