using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The prototype's field (see src/Scenes/Prototype.cs): monster at (1,3), pit at (3,1), treasure at (3,3), finish at (2,2).
// PointCounterOld keeps its points in a static field, so the tests compare the points shown before and after.
public class PrototypeTests
{
	// clicks the fog tile at (x, z) where the main camera shows it
	static string Dig(Play p, int x, int z)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
		// The invariant culture keeps a point as the decimal sign in the command.
		return p.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", s.x, s.y));
	}

	// the points that the counter's TextMesh shows
	static int Points(Play p)
	{
		// The first quoted number in the Points listing is the count shown.
		return int.Parse(Regex.Match(p.Do("objects Points"), "\"(\\d+)\"").Groups[1].Value);
	}

	static Fog Tile(string name)
	{
		foreach (Fog f in (Fog[])Object.FindObjectsOfType(typeof(Fog))) if (f.name == name) return f;
		// Null when no tile has that name.
		return null;
	}

	[Fact]
	public void DiggingATileNextToOpenGroundGivesAPointAndTheEarthSound()
	{
		using var p = new Play(Builds.Prototype());
		// One frame lets the field set up before its points and tiles are read.
		p.Do("frames 1");
		int before = Points(p);
		Dig(p, 0, 0);
		Assert.Equal(before + 1, Points(p));
		Assert.False(Tile("Fog 0,0").renderer.enabled);
		Assert.Equal("earth", Tile("Fog 0,0").audio.clip.name);
	}

	[Fact]
	public void ATileWithNoOpenNeighbourDoesNotDig()
	{
		using var p = new Play(Builds.Prototype());
		p.Do("frames 1");
		int before = Points(p);
		Dig(p, 2, 3);
		Assert.Equal(before, Points(p));
		Assert.True(Tile("Fog 2,3").renderer.enabled);
	}

	[Fact]
	public void TreasureGivesTenMoreAndGoesAway()
	{
		using var p = new Play(Builds.Prototype());
		p.Do("frames 1");
		// (4, 3) is dug first so that (3, 3) has an open neighbour to be dug from.
		Assert.Contains("Adding Treasure Audio", Dig(p, 4, 3));
		int before = Points(p);
		Dig(p, 3, 3);
		// 1 for digging the tile and 10 for the treasure.
		Assert.Equal(before + 11, Points(p));
		Assert.Contains("1 objects", p.Do("objects Treasure"));
		p.Do("wait 5");
		// The treasure is gone within 5 seconds.
		Assert.Contains("0 objects", p.Do("objects Treasure"));
	}

	[Fact]
	public void AMonsterOrAPitResetsThePointsAndReloadsTheField()
	{
		using var p = new Play(Builds.Prototype());
		p.Do("frames 1");
		Assert.Contains("Adding Monster Audio", Dig(p, 0, 3));
		Dig(p, 1, 3);
		Assert.Equal(0, Points(p));
		// The field reloaded, so the tile dug before is covered again.
		Assert.True(Tile("Fog 0,3").renderer.enabled);
		Assert.Contains("Adding Pit Audio", Dig(p, 3, 0));
		Dig(p, 3, 1);
		Assert.Equal(0, Points(p));
		Assert.True(Tile("Fog 3,0").renderer.enabled);
	}

	[Fact]
	public void TheFinishLeadsToAgainWhichStartsOverWithNoPoints()
	{
		using var p = new Play(Builds.Prototype());
		p.Do("frames 1");
		// (2, 0), (2, 1) and (2, 2) each open next to the tile before, down to the finish.
		Dig(p, 2, 0);
		Dig(p, 2, 1);
		Dig(p, 2, 2);
		// Scene 1 is the finish screen; Again? leads back to scene 0.
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Contains("Button \"Again?\"", p.Screen());
		p.Do("click Again?", "frames 1");
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Equal(0, Points(p));
	}
}
