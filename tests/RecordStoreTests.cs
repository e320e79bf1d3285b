/*
 * Exercises the generic EEDBRecord store against the Tests scene's database file: saving, finding
 * by id or by column, filtering with SQL conditions, ordering, deleting and migrating a table that
 * lacks columns. Setup starts the Tests scene and empties the EETestRecordBoring table before each
 * test, so counts depend only on the rows a test saves. A second record type inside a namespace
 * shares the first type's database manager. It checks that a table named after the namespaced type
 * can be inserted into and replaced.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;

/// <summary>Job 1: EEDBRecord over SimpleSQL on the Tests scene's database file.</summary>
public class RecordStoreTests : PlayerTest
{
	[SetUp]
	public void StartTestsScene()
	{
		Start("Tests");
		// Emptying the table keeps each test's counts and id lists exact.
		EEDBRecord<EETestRecordBoring>.DeleteAll();
	}

	/// <summary>
	/// Builds and saves a record in one step. The returned object carries the id that Save gave it.
	/// </summary>
	static EETestRecordBoring Boring(int value, string text = null)
	{
		var record = new EETestRecordBoring { boringIntField = value, boringStringField = text };
		record.Save();
		return record;
	}

	[Test]
	public void RecordsAreSavedFoundAndListedFromTheDatabaseFile()
	{
		EETestRecordBoring five = Boring(5, "five"), minus = Boring(-1);

		Assert.That(EEDBRecord<EETestRecordBoring>.Find(five.id).boringStringField, Is.EqualTo("five"));
		Assert.That(EEDBRecord<EETestRecordBoring>.Find("five", "boringStringField").id, Is.EqualTo(five.id));
		// Where and Count take a raw SQL condition. IDList orders by the named column, so the row
		// with -1 comes before the row with 5.
		Assert.That(EEDBRecord<EETestRecordBoring>.Where("boringIntField > 0").Select(r => r.id), Is.EqualTo(new[] { five.id }));
		Assert.That(EEDBRecord<EETestRecordBoring>.IDList("boringIntField"), Is.EqualTo(new[] { minus.id, five.id }));
		Assert.That(EEDBRecord<EETestRecordBoring>.Count("boringIntField < 0"), Is.EqualTo(1));
		// The database is stored as tests.bytes under the persistent data folder.
		Assert.That(File.Exists(Path.Combine(DataFolder, "persistent", "tests.bytes")));
	}

	[Test]
	public void InsertReadsBackTheNewIdAndSavingAnIdReplacesTheRow()
	{
		EETestRecordBoring first = Boring(1), second = Boring(2);
		Assert.That(first.id, Is.GreaterThan(0));
		// Back-to-back inserts get consecutive ids. Saving a new object that carries an existing
		// id replaces that row, returns the same id and leaves the count at two.
		Assert.That(second.id, Is.EqualTo(first.id + 1));

		var replacement = new EETestRecordBoring { id = first.id, boringIntField = 10 };
		Assert.That(replacement.Save(), Is.EqualTo(first.id));
		Assert.That(EEDBRecord<EETestRecordBoring>.Count(), Is.EqualTo(2));
		Assert.That(EEDBRecord<EETestRecordBoring>.Find(first.id).boringIntField, Is.EqualTo(10));
	}

	[Test]
	public void DatesReadBackAsSavedAndSortInTimeOrder()
	{
		var later = new DateTime(2010, 1, 2, 8, 30, 0);
		var earlier = new DateTime(2009, 12, 1, 23, 0, 5);
		var a = new EETestRecordBoring { boringDateTimeField = later };
		var b = new EETestRecordBoring { boringDateTimeField = earlier };
		var unset = new EETestRecordBoring();
		a.Save(); b.Save(); unset.Save();

		Assert.That(EEDBRecord<EETestRecordBoring>.Find(a.id).boringDateTimeField, Is.EqualTo(later));
		// A date that was never set reads back as DateTime.MinValue and sorts first, ahead of the
		// earlier and later dates.
		Assert.That(EEDBRecord<EETestRecordBoring>.Find(unset.id).boringDateTimeField, Is.EqualTo(DateTime.MinValue));
		Assert.That(EEDBRecord<EETestRecordBoring>.All("boringDateTimeField").Select(r => r.id), Is.EqualTo(new[] { unset.id, b.id, a.id }));
	}

	[Test]
	public void DeleteRemovesOneRowAndDeleteAllEmptiesTheTable()
	{
		EETestRecordBoring kept = Boring(1), gone = Boring(2);
		EEDBRecord<EETestRecordBoring>.Delete(gone.id);
		Assert.That(EEDBRecord<EETestRecordBoring>.IDList(), Is.EqualTo(new[] { kept.id }));

		EEDBRecord<EETestRecordBoring>.DeleteAll();
		Assert.That(EEDBRecord<EETestRecordBoring>.Count(), Is.EqualTo(0));
	}

	[Test]
	public void MigrateAddsTheColumnsAnOlderTableLacks()
	{
		// The table is rebuilt with only id and one int column, and row 7 is inserted, giving an
		// older schema to migrate.
		EEDBRecord<EETestRecordBoring>.dbManager.Execute("DROP TABLE \"EETestRecordBoring\"");
		EEDBRecord<EETestRecordBoring>.dbManager.Execute("CREATE TABLE \"EETestRecordBoring\" (id integer primary key autoincrement, boringIntField integer)");
		EEDBRecord<EETestRecordBoring>.dbManager.Execute("INSERT INTO \"EETestRecordBoring\" (id, boringIntField) VALUES (?, ?)", 7, 70);

		// Migration must add the missing columns and keep row 7. Saving a string afterwards proves
		// the new column exists.
		EEDBRecord<EETestRecordBoring>.DBTableMigrate();
		Boring(8, "new column");

		Assert.That(EEDBRecord<EETestRecordBoring>.Find(7).boringIntField, Is.EqualTo(70));
		// With a second argument, Find looks up by that column, so 8 is matched against
		// boringIntField here rather than id.
		Assert.That(EEDBRecord<EETestRecordBoring>.Find(8, "boringIntField").boringStringField, Is.EqualTo("new column"));
	}

	[Test]
	public void ARecordClassInANamespaceIsInsertedAndReplacedInItsOwnTable()
	{
		// Guest reuses the other type's database manager. Its table is created by hand under the
		// quoted name that includes the namespace dot.
		EEDBRecord<Venue.Guest>.dbManager = EEDBRecord<EETestRecordBoring>.dbManager;
		EEDBRecord<Venue.Guest>.dbManager.Execute("CREATE TABLE \"Venue.Guest\" (id integer primary key autoincrement, deleted integer, name varchar)");

		var guest = new Venue.Guest { name = "Ada" };
		Assert.That(guest.Save(), Is.GreaterThan(0));
		// Saving with Ada's id replaces her row, leaving one row, named Grace.
		new Venue.Guest { id = guest.id, name = "Grace" }.Save();
		Assert.That(EEDBRecord<Venue.Guest>.All().Select(g => g.id + " " + g.name), Is.EqualTo(new[] { guest.id + " Grace" }));
	}
}

namespace Venue
{
	/// <summary>
	/// A record type whose own column is name, declared in a namespace so its type name contains a
	/// dot.
	/// </summary>
	public class Guest : EEDBRecord<Guest>
	{
		public string name { get; set; }
	}
}
