/*
 * Checks three app services in the player. JSONChunker splits a file of JSON tables into one event
 * per row and one per table, both in one call and as a coroutine. EEVersion builds the sync and
 * information strings and the scene list per platform, and keeps an install ID across restarts.
 * AppSaver stores values in PlayerPrefs under the project, module and name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 9 to 11: the streaming JSON splitter, version and identity, saved values.</summary>
public class AppServicesTests : PlayerTest
{
	[Test]
	public void ChunkerRaisesAnEventPerRowAndPerTable()
	{
		Start("Empty");
		string file = Path.Combine(DataFolder, "tables.json");
		File.WriteAllText(file, "{\"news\":[{\"id\":1,\"title\":\"a\"},{\"id\":2,\"title\":\"b\"}],\"maps\":[{\"id\":5}]}");
		var chunks = new List<string>();
		var tables = new List<string>();
		// Each row arrives wrapped as a one-row object of its own table. The handler records the
		// table name, then the chunk text.
		JSONChunker.JSONChunkDelegate onChunk = (chunk, table) => chunks.Add(table + " " + chunk);
		JSONChunker.JSONTableDelegate onTable = tables.Add;
		JSONChunker.JSONChunkParsedEvent += onChunk;
		JSONChunker.JSONTableParsedEvent += onTable;
		// The events are static, so the handlers are removed in finally; otherwise they would
		// still fire in later tests even after a failed assertion.
		try
		{
			JSONChunker.ParseJSON(file);
			Assert.That(chunks, Is.EqualTo(new[] { "news {\"news\":[{\"id\":1,\"title\":\"a\"}]}", "news {\"news\":[{\"id\":2,\"title\":\"b\"}]}", "maps {\"maps\":[{\"id\":5}]}" }));
			Assert.That(tables, Is.EqualTo(new[] { "news", "maps" }));

			chunks.Clear();
			// The coroutine is stepped by hand, and each MoveNext that returns true counts as one
			// pause. Three rows must give three chunks and at least three pauses.
			var routine = JSONChunker.ParseJSONCoRoutine(file, 1, false, true);
			int pauses = 0;
			while (routine.MoveNext()) pauses++;
			Assert.That(chunks.Count, Is.EqualTo(3));
			Assert.That(pauses, Is.GreaterThanOrEqualTo(3));

			chunks.Clear();
			tables.Clear();
			// The second file checks that a value ending in an escaped backslash does not end its
			// string early, so the row split still comes out right.
			File.WriteAllText(file, "{\"files\":[{\"path\":\"C:\\\\\"},{\"path\":\"D:\"}],\"maps\":[{\"id\":5}]}");
			JSONChunker.ParseJSON(file);
			Assert.That(chunks, Is.EqualTo(new[] { "files {\"files\":[{\"path\":\"C:\\\\\"}]}", "files {\"files\":[{\"path\":\"D:\"}]}", "maps {\"maps\":[{\"id\":5}]}" }));
			Assert.That(tables, Is.EqualTo(new[] { "files", "maps" }));
		}
		finally
		{
			JSONChunker.JSONChunkParsedEvent -= onChunk;
			JSONChunker.JSONTableParsedEvent -= onTable;
		}
	}

	[Test]
	public void VersionGivesTheSyncStringScenesAndAKeptInstallId()
	{
		Start("Empty");
		string guid = EEVersion.GetUniqueInstallGUID();
		// The append string begins with the install ID and platform fields and ends with the same
		// version fields that GenerateInformationString returns.
		Assert.That(EEVersion.GenerateEEDBSyncAppendString(), Does.StartWith("di=" + guid + "&dp=Android&dm=Player&dg=&do=").And.EndWith("&v=2.2.1&vb=44&dbv=4"));
		Assert.That(EEVersion.GenerateInformationString(), Is.EqualTo("v=2.2.1&vb=44&dbv=4"));
		Assert.That(EEVersion.IncludedScenesParsed.First(), Is.EqualTo("SyncScene"));
		Assert.That(EEVersion.ParseSceneStrings(EEVersion.GetScenesForPlatform(RuntimePlatform.WindowsPlayer)), Is.EqualTo(new[] { "IBar" }));
		Assert.That(EEGUIDHelper.GetGUIDInfo().DeviceID, Is.EqualTo(EEGUIDHelper.GetUniqueInstallGUID()));

		// After a restart the same install ID must come back.
		Start("Empty");
		Assert.That(EEVersion.GetUniqueInstallGUID(), Is.EqualTo(guid));

		// Starting as WindowsPlayer makes IncludedScenesParsed that platform's scene list.
		Start("Empty", "--platform", "WindowsPlayer");
		Assert.That(EEVersion.IncludedScenesParsed, Is.EqualTo(new[] { "IBar" }));
	}

	[Test]
	public void SaverKeepsValuesPerProjectModuleAndName()
	{
		Start("Empty");
		Run("add Saver AppSaver projectName=Games");
		AppSaver.SaveIntValue("zaldefenAR_", "Moles", 12);
		AppSaver.SaveFloatValue("zaldefenAR_", "Time", 2.5f);
		// The key joins the project, module and name with underscores: Games, _, zaldefenAR_, _,
		// Moles gives Games_zaldefenAR__Moles.
		Assert.That(PlayerPrefs.GetInt("Games_zaldefenAR__Moles"), Is.EqualTo(12));
		Assert.That(AppSaver.LoadFloatValue("zaldefenAR_", "Time"), Is.EqualTo(2.5f));
		Assert.That(AppSaver.DoesPrefExist("zaldefenAR_", "Missing"), Is.False);

		// After a restart, a new AppSaver with the same project name reads back the saved int.
		Start("Empty");
		Run("add Saver AppSaver projectName=Games");
		Assert.That(AppSaver.LoadIntValue("zaldefenAR_", "Moles"), Is.EqualTo(12));
	}
}
