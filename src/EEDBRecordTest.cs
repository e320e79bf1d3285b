using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Tests the EEDBRecord<T>, EEDBManager and EESimpleSQLDBInterface classes. Primarily covers wrappers around the SQL Find, Where and All calls.
/// The inner workings of the wrapper calls are not covered (creating and dropping tables, insert statements etc..)
/// http://www.nunit.org/index.php
/// 
/// This class has the NUnit properties for this Unity test fixture
/// </summary>
public class EEDBRecordTest : MonoBehaviour
{
	[SetUp]
	public void InitTester ()
	{
		SimpleSQL.SimpleSQLManager dbManager = FindObjectOfType(typeof(SimpleSQL.SimpleSQLManager)) as SimpleSQL.SimpleSQLManager;
		EESimpleSQLDBInterface dbMgr = new EESimpleSQLDBInterface(dbManager);
		EEDBRecord<EETestRecordArbitrary>.dbManager = dbMgr;
		EEDBRecord<EETestRecordBoring>.dbManager = dbMgr;
		EEDBRecord<EETestRecordArbitrary>.DBTableCreate();
		EEDBRecord<EETestRecordBoring>.DBTableCreate();
	}
	
	[Test]
	public void EEDBRecordTest_Functionality ()
	{
		List<EETestRecordBoring> dummyBoringList = new List<EETestRecordBoring>();
		List<int> idList = new List<int>(); // For checking sort order in some tests
		string step = string.Empty;
		int primary = 0;
		
		int testRecordID_1 = 1, testBoringInt_1 = 10;
		float testBoringFloat_1 = 1.0f;
		string testBoringString_1 = "foo";
		
		// This is arranged to make sure that sorting is working
		// Weird ids that are sorted in an odd manner to confirm that the
		// values are being returned from the sql database sorted correctly
		int testRecordID_2 = 2, testBoringInt_2 = 12;
		float testBoringFloat_2 = 2.0f;
		string testBoringString_2 = "blah";
		int testRecordID_3 = 3, testBoringInt_3 = 8;			// A dupe for testing "Where".
		float testBoringFloat_3 = 1.0f;
		string testBoringString_3 = null;
		int testRecordID_4 = 99, testBoringInt_4 = -99;
		float testBoringFloat_4 = 1.0f;
		string testBoringString_4 = string.Empty;
		
		InitAndSaveBoringRecord(testRecordID_1, testBoringInt_1, testBoringFloat_1, testBoringString_1);
		InitAndSaveBoringRecord(testRecordID_2, testBoringInt_2, testBoringFloat_2, testBoringString_2);
		InitAndSaveBoringRecord(testRecordID_3, 0, 99.0f, "rubbish");
		InitAndSaveBoringRecord(testRecordID_3, testBoringInt_3, testBoringFloat_3, testBoringString_3);
		InitAndSaveBoringRecord(testRecordID_4, testBoringInt_4, testBoringFloat_4, testBoringString_4);
		
		// Check whether the wrapper methods are working properly.
		// Ensures null-stubs are populated and that multiple calls with same parameters produce the same SQL queries
		AssertBoringRecord(testRecordID_1, testBoringInt_1, "Setup");
		AssertBoringRecord(testRecordID_2, testBoringInt_2, "Setup");
		AssertBoringRecord(testRecordID_3, testBoringInt_3, "Setup");
		AssertBoringRecord(testRecordID_4, testBoringInt_4, "Setup");
		
		// Test EEDBRecord<T>.Count();
		// Gives us an initial look at checking the manager calls and populating the data.
		Assert.That(EEDBRecord<EETestRecordBoring>.Count(string.Empty), Is.EqualTo(4), "That EETestRecordBoring.Count() is correct. 1 ");
		Assert.That(EEDBRecord<EETestRecordBoring>.Count(string.Format("boringFloatField = {0}", testBoringFloat_1)), Is.EqualTo(3), "That EETestRecordBoring.Count() is correct. 2");
		
		// Test EEDBRecord<T>.All();
		//   No WHERE, no ORDER BY. More descriptive calls later on.
		step = "(EETestRecordBoring.All())";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.All(string.Empty);
		Assert.That(dummyBoringList.Count, Is.EqualTo(4), "That boringList.Count is correct. " + step);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList.Count contains all ids. " + step);
		
		step = "(EETestRecordBoring.All(\"boringIntField\")";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.All ("boringIntField");
		Assert.That(dummyBoringList.Count, Is.EqualTo(4), "That boringList.Count is correct. )" + step);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList.Count contains all ids. " + step);
		Assert.That(dummyBoringList[0].id, Is.EqualTo(testRecordID_4), "That boringList[0] is correct" + step);	
		Assert.That(dummyBoringList[1].id, Is.EqualTo(testRecordID_3), "That boringList[1] is correct" + step);	
		Assert.That(dummyBoringList[2].id, Is.EqualTo(testRecordID_1), "That boringList[2] is correct" + step);	
		Assert.That(dummyBoringList[3].id, Is.EqualTo(testRecordID_2), "That boringList[3] is correct" + step);
		
		// Test EEDBRecord<T>.IDList();
		//    No WHERE, no ORDER BY: should return 1,2,3,99 - not necessarily in that order.
		step = "(EETestRecordBoring.IDList())";
		idList = EEDBRecord<EETestRecordBoring>.IDList(string.Empty, string.Empty);  
		Assert.That(idList.Count, Is.EqualTo(4), "That idList.Count is correct. " + step);
		Assert.That(idList.Contains(testRecordID_1), Is.EqualTo(true), "That idList has recordID_1 " + step);
		Assert.That(idList.Contains(testRecordID_2), Is.EqualTo(true), "That idList has recordID_2 " + step);
		Assert.That(idList.Contains(testRecordID_3), Is.EqualTo(true), "That idList has recordID_3 " + step);
		Assert.That(idList.Contains(testRecordID_4), Is.EqualTo(true), "That idList has recordID_4 " + step);
		
		// Test EEDBRecord<T>.IDList();	
		//    ORDER BY boringIntField, no WHERE - should return 99,3,1,2 - in that order
		step = "(EETestRecordBoring.IDList(\"boringIntField\"))";
		idList = EEDBRecord<EETestRecordBoring>.IDList("boringIntField", string.Empty);  
		Assert.That(idList.Count, Is.EqualTo(4), "That idList.Count is correct. " + step);
		Assert.That(idList.Contains(testRecordID_1), Is.EqualTo(true), "That idList has recordID_1 " + step);
		Assert.That(idList.Contains(testRecordID_2), Is.EqualTo(true), "That idList has recordID_1 " + step);
		Assert.That(idList.Contains(testRecordID_3), Is.EqualTo(true), "That idList has recordID_1 " + step);
		Assert.That(idList.Contains(testRecordID_4), Is.EqualTo(true), "That idList has recordID_1 " + step);
		
		Assert.That(idList[0], Is.EqualTo(testRecordID_4), "That sorted idList[0] is correct " + step);
		Assert.That(idList[1], Is.EqualTo(testRecordID_3), "That sorted idList[1] is correct " + step);
		Assert.That(idList[2], Is.EqualTo(testRecordID_1), "That sorted idList[2] is correct " + step);
		Assert.That(idList[3], Is.EqualTo(testRecordID_2), "That sorted idList[3] is correct " + step);
		
		// Test EEDBRecord<T>.IDList();	
		//    ORDER BY boringIntField, WHERE boringFloat_1 - should return 99,3,1 - in that order.
		step = "(EETestRecordBoring.IDList(\"boringIntField\",\"boringFloatField\"))";
		idList = EEDBRecord<EETestRecordBoring>.IDList("boringIntField", "boringFloatField = " + testBoringFloat_1);  
		Assert.That(idList.Count, Is.EqualTo(3), "That idList.Count is correct. " + step);
		Assert.That(idList[0], Is.EqualTo(testRecordID_4), "That sorted idList[0] is correct " + step);
		Assert.That(idList[1], Is.EqualTo(testRecordID_3), "That sorted idList[1] is correct " + step);
		Assert.That(idList[2], Is.EqualTo(testRecordID_1), "That sorted idList[2] is correct " + step);
		
		AssertBoringRecord(idList[0], testBoringInt_4, step);
		AssertBoringRecord(idList[1], testBoringInt_3, step);
		AssertBoringRecord(idList[2], testBoringInt_1, step);
	
		// Test EEDBRecord<T>.Where()
		//   Returns 3, testBoringFloat_1 records. boringInt_1, boringInt_3, boringInt_4
		step = "(EETestRecordBoring.Where(\"boringFloatField\"))";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.Where("boringFloatField = " + testBoringFloat_1);
		Assert.That(dummyBoringList.Count, Is.EqualTo(3), "That boringList.Count is correct. " + step);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(70), "That boringList contains all relevant ids. " + step);
		
		// = Specific column checks = 
		step = "(EETestRecordBoring.SpecificColumnCheck - all - boringIntField)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly("boringIntField", string.Empty, string.Empty);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList contains all relevant ids. " + step);
		for (int i = 0; i < dummyBoringList.Count; i++)
		{
			EETestRecordBoring trb = EEDBRecord<EETestRecordBoring>.Find(dummyBoringList[i].id);
			Assert.That(dummyBoringList[i].boringIntField, Is.EqualTo(trb.boringIntField), "That boringList[" + i + "] has same boringIntField as full. " + step);
			Assert.That(dummyBoringList[i].boringFloatField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringFloatField. " + step);
			Assert.That(dummyBoringList[i].boringStringField, Is.EqualTo(null), "That boringList[" + i + "] has empty boringStringField. " + step);
		}
		
		step = "(EETestRecordBoring.SpecificColumnCheck - all - boringFloatField, boringStringField)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly(new List<string>() {"boringFloatField", "boringStringField"}, string.Empty, string.Empty);
		for (int i = 0; i < dummyBoringList.Count; i++)
		{
			EETestRecordBoring trb = EEDBRecord<EETestRecordBoring>.Find(dummyBoringList[i].id);
			Assert.That(dummyBoringList[i].boringIntField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringIntField. " + step);
			Assert.That(dummyBoringList[i].boringFloatField, Is.EqualTo(trb.boringFloatField), "That boringList[" + i + "] has same boringFloatField as full. " + step);
			Assert.That(dummyBoringList[i].boringStringField, Is.EqualTo(trb.boringStringField), "That boringList[" + i + "] has same boringStringField as full. " + step);
		}
		
		step = "(EETestRecordBoring.SpecificColumnCheck - orderedby - boringFloatField, boringStringField)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly(new List<string>() {"boringFloatField", "boringStringField"}, "boringIntField", string.Empty);
		Assert.That(dummyBoringList.Count, Is.EqualTo(4), "That sorted boringList.Count is correct. " + step);
		Assert.That(dummyBoringList[0].id, Is.EqualTo(testRecordID_4), "That sorted boringList[0] is correct " + step);
		Assert.That(dummyBoringList[1].id, Is.EqualTo(testRecordID_3), "That sorted boringList[1] is correct " + step);
		Assert.That(dummyBoringList[2].id, Is.EqualTo(testRecordID_1), "That sorted boringList[2] is correct " + step);
		Assert.That(dummyBoringList[3].id, Is.EqualTo(testRecordID_2), "That sorted boringList[3] is correct " + step);
		
		step = "(EETestRecordBoring.SpecificColumnCheck - where - boringFloatField, boringStringField)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly(new List<string>() {"boringFloatField", "boringStringField"}, string.Empty, "boringFloatField = " + testBoringFloat_1);
		Assert.That(dummyBoringList.Count, Is.EqualTo(3), "That sorted boringList.Count is correct. " + step);
		
		step = "(EETestRecordBoring.SpecificColumnCheck - orderedby&where - boringFloatField, boringStringField)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly(new List<string>() {"boringFloatField", "boringStringField"}, "boringIntField", "boringFloatField = " + testBoringFloat_1);
		Assert.That(dummyBoringList.Count, Is.EqualTo(3), "That sorted boringList.Count is correct. " + step);
		Assert.That(dummyBoringList[0].id, Is.EqualTo(testRecordID_4), "That sorted boringList[0] is correct " + step);
		Assert.That(dummyBoringList[1].id, Is.EqualTo(testRecordID_3), "That sorted boringList[1] is correct " + step);
		Assert.That(dummyBoringList[2].id, Is.EqualTo(testRecordID_1), "That sorted boringList[2] is correct " + step);
		
		step = "(EETestRecordBoring.SpecificColumnCheck - id)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly("id", string.Empty, string.Empty);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList contains all relevant ids. " + step);
		for (int i = 0; i < dummyBoringList.Count; i++)
		{
			Assert.That(dummyBoringList[i].boringIntField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringIntField. " + step);
			Assert.That(dummyBoringList[i].boringFloatField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringFloatField. " + step);
			Assert.That(dummyBoringList[i].boringStringField, Is.EqualTo(null), "That boringList[" + i + "] has empty boringStringField. " + step);
		}

		step = "(EETestRecordBoring.SpecificColumnCheck - empty)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly(string.Empty, string.Empty, string.Empty);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList contains all relevant ids. " + step);
		for (int i = 0; i < dummyBoringList.Count; i++)
		{
			Assert.That(dummyBoringList[i].boringIntField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringIntField. " + step);
			Assert.That(dummyBoringList[i].boringFloatField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringFloatField. " + step);
			Assert.That(dummyBoringList[i].boringStringField, Is.EqualTo(null), "That boringList[" + i + "] has empty boringStringField. " + step);
		}

		step = "(EETestRecordBoring.SpecificColumnCheck - null)";
		dummyBoringList = EEDBRecord<EETestRecordBoring>.AllSpecificColumnsOnly((List<string>)null, string.Empty, string.Empty);
		primary = CalculatePrimary(dummyBoringList);
		Assert.That(primary, Is.EqualTo(210), "That boringList contains all relevant ids. " + step);
		for (int i = 0; i < dummyBoringList.Count; i++)
		{
			Assert.That(dummyBoringList[i].boringIntField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringIntField. " + step);
			Assert.That(dummyBoringList[i].boringFloatField, Is.EqualTo(0), "That boringList[" + i + "] has empty boringFloatField. " + step);
			Assert.That(dummyBoringList[i].boringStringField, Is.EqualTo(null), "That boringList[" + i + "] has empty boringStringField. " + step);
		}


	}
	
	void AssertBoringRecord(int withID, int expectedBoringIntField, string section)
	{
		EETestRecordBoring returned = EEDBRecord<EETestRecordBoring>.Find(withID);
		Assert.That (!(returned == null), Is.EqualTo(true), section + ": Have record id: " + withID + ".");
		Assert.That(returned.boringIntField, Is.EqualTo(expectedBoringIntField), section + ": That t(" + expectedBoringIntField + ").boringIntField is correct.");
	}

	/// <summary>
	/// Calculates the primary for the given EETestRecordBoring list via a collection of prime factors, one per record id
	/// 	factors:
	/// 		id 1 = 2,
	/// 		id 2 = 3,
	/// 		id 3 = 5,
	/// 		id 99 = 7
	/// 
	///    calculation: the product of the factors of all records in the list, e.g. all four records give 210
	/// 
	/// One factor per record. Easier to determine success 
	/// </summary>
	/// <returns>
	/// The primary.
	/// </returns>
	/// <param name='boringList'>
	/// Boring list.
	/// </param>
	int CalculatePrimary(List<EETestRecordBoring> boringList)
	{
		int result = 1;
		
		for (int i = 0; i < boringList.Count; i++)
		{
			EETestRecordBoring trb = boringList[i];
			if (trb != null)
			{
				if (trb.id == 1) { result *= 2; }
				if (trb.id == 2) { result *= 3; }
				if (trb.id == 3) { result *= 5; }
				if (trb.id == 99) { result *= 7; }
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Helper method for creating and saving EETestRecordBoring instances to the db.
	/// </summary>
	/// <param name='withID'>
	/// With I.
	/// </param>
	/// <param name='withBoringIntField'>
	/// With boring int field.
	/// </param>
	/// <param name='withBoringFloatField'>
	/// With boring float field.
	/// </param>
	/// <param name='withBoringStringField'>
	/// With boring string field.
	/// </param>
	void InitAndSaveBoringRecord(int withID, int withBoringIntField, float withBoringFloatField, string withBoringStringField, bool save = true)
	{
		EETestRecordBoring boring = new EETestRecordBoring();
		boring.id = withID; boring.boringIntField = withBoringIntField;
		boring.boringFloatField = withBoringFloatField; boring.boringStringField = withBoringStringField;
		if (save) { boring.Save(); }
	}
}
