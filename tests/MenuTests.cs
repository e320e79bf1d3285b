using System.Globalization;
using System.Linq;
using Interface;
using NUnit.Framework;
using UnityEngine;

/// <summary>Jobs 12 to 14: the cube menu, opening items, navigation; and the data adapter's rules.</summary>
public class MenuTests : PlayerTest
{
	CubeBehaviour Menu { get { return Object.FindObjectOfType<CubeBehaviour>(); } }

	/// <summary>The app from its start (the CMS unreachable, so the snapshot is the data) until the ring is idle.</summary>
	void StartAtTheRing(params string[] options)
	{
		Start("SyncScene", new[] { "--cms", Unreachable }.Concat(options).ToArray());
		RunUntil(() => Application.loadedLevelName == "Main");
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
	}

	static GameObject Named(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }

	void Tap(GameObject target)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
		Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	/// <summary>Taps a category cube and waits for its items on the wall.</summary>
	void OpenCategory(string cube)
	{
		Tap(Named(cube));
		RunUntil(() => Menu.state is CubeBehaviour.MenuState);
	}

	/// <summary>A GUI button by its rect's left and top and its size, clicked in screen pixels (y up).</summary>
	void ClickGUI(float x, float y, float width, float height)
	{
		Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", x + width / 2, Screen.height - (y + height / 2)));
	}

	[Test]
	public void RingDropsInSpinsOnADragAndACategoryFoldsOntoTheWall()
	{
		Start("SyncScene", "--cms", Unreachable);
		RunUntil(() => Application.loadedLevelName == "Main");
		Run("frames 1");
		Assert.That(ScreenLines(), Has.Some.Contains("\"LoadingSpinner2\""));
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		Assert.That(Menu.ItemCubeList.Select(c => c.name), Is.EqualTo(new[] { "NEWS|1", "ROOM FEATURES|2", "CASE STUDIES|3", "PARTNERS|4", "APPS|5", "EVENTS|6", "INNOVATION BAR|7", "ENGAGEMENT CENTRE|8", "BOOKINGS|9" }));
		Assert.That(Lines, Has.Member("audio played: Wind (loop) on Sounds"));

		OpenCategory("NEWS|1");
		Assert.That(Named("ZALDEFENNews|1").tag, Is.EqualTo("Article"));
		Assert.That(Named("ZALDEFENNews|2").GetComponentInChildren<UILabel>().text, Is.EqualTo("New exhibit"));
		Run("wait 1");
		Assert.That(ScreenLines(), Has.Some.EndsWith("\"NEWS\""));

		ClickGUI(0, 0, 77, 77);
		RunUntil(() => Menu.state is CubeBehaviour.IdleState);
		Assert.That(Named("NEWS|1").activeSelf && Named("NEWS|1").transform.parent == Named("ItemCubeYaw").transform, Is.True);

		Quaternion before = Named("ItemCubeYaw").transform.localRotation;
		Run("drag 300 400 700 400 5", "frames 5");
		Assert.That(Quaternion.Angle(before, Named("ItemCubeYaw").transform.localRotation), Is.GreaterThan(5f));
	}
}
