/*
 * Tests drive the game through Program.Start, Program.Run commands such as "wait", "click" and
 * "hold", and Game.Click, then check text reported by Game.Shows, rectangles and colours recorded
 * in GUI.drawn, and scene objects found by type. State is shared across steps within a test,
 * namely Game.player, Settings.current, RenderSettings and Time.timeScale, so each assertion
 * depends on the commands run before it in the same test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs that the start shows without anything touching: title, city, items, air, HUD, messages
public class StartTests
{
	[Fact]
	public void TitleShowsItselfTogglesInvertMouseAndPlays()
	{
		Program.Start();
		Assert.True(Game.Shows("City Beneath the Surface"));
		Assert.True(Game.Shows(Version.versionString));
		Assert.True(Game.Shows("(C) 2014 Bluewater Forge Studios"));

		Settings.current.invertMouse = false;
		// A click at screen point 525, 825 flips invertMouse, so two clicks return it to false;
		// setting it false first makes the expected values fixed.
		Program.Run("click 525 825");
		Assert.True(Settings.current.invertMouse);
		Program.Run("click 525 825");
		Assert.False(Settings.current.invertMouse);

		Game.Click("Play");
		Program.Run("wait 1");
		Assert.NotNull(Game.player);
	}

	[Fact]
	public void TheCityIsBuilt()
	{
		// This seed gives a city with stories trimmed on both X sides and on both Z sides at once
		Random.InitState(113);
		Game.StartPlayfield();
		List<Building> buildings = Object.FindObjectOfType<BuildingFactory>().buildings;
		Assert.Equal(21, buildings.Count);
		Assert.Equal(7, buildings[0].sizeInUnits.y);
		Assert.Equal(-40, buildings[20].transform.position.y);

		// The box centre is lifted by half the building's maximum height, which suggests each
		// building's position is at its base; any overlap between two buildings fails the next
		// check.
		Bounds[] bounds = buildings.Select(b => new Bounds(b.transform.position + Vector3.up * b.GetMaxSize().y * 0.5f, b.GetMaxSize())).ToArray();
		Transform[] parts = Object.FindObjectsOfType<Transform>();
		for (int i = 0; i < buildings.Count; i++)
		{
			Assert.DoesNotContain(bounds.Where((b, j) => j != i), b => b.Intersects(bounds[i]));
			string[] names = parts.Where(t => t.parent == buildings[i].transform).Select(t => t.name).ToArray();
			int stories = (int)buildings[i].sizeInUnits.y;
			for (int story = 0; story < stories; story++)
			{
				Assert.Contains("Story " + story + " Floor", names);
				Assert.Contains("Story " + story + " Ceiling", names);
			}
			Assert.Contains("Story " + (stories - 1) + " Roof", names);
			// Every story contributes four corner clones, so a 7-story building needs 28.
			Assert.Equal(4 * stories, names.Count(n => n == "Corner(Clone)"));
			Assert.Contains(names, n => n.StartsWith("Wall"));
		}
		// The trims leave each floor at least 3 units a side
		Assert.DoesNotContain(Object.FindObjectsOfType<MeshFilter>(), m => m.gameObject.name.EndsWith(" Floor") && (m.mesh.vertices[2].x - m.mesh.vertices[0].x < 6 || m.mesh.vertices[2].z - m.mesh.vertices[0].z < 6));
		// Exactly one prison for each key type from 1 to 5.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Object.FindObjectsOfType<Prison>().Select(p => p.keyType).OrderBy(t => t));
	}

	[Fact]
	public void ItemsAreSeededOneAtEachItemLocation()
	{
		Game.StartPlayfield();
		BuildingFactory factory = Object.FindObjectOfType<BuildingFactory>();
		Key[] keys = Object.FindObjectsOfType<Key>();
		for (int type = 1; type <= 5; type++)
		{
			// keyCounts is indexed from zero while key types start at 1, hence type - 1.
			Assert.Equal(factory.keyCounts[type - 1], keys.Count(k => k.keyType == type));
		}
		// Each location is the building position plus the local offset plus one unit up; every key
		// must sit within 0.01 of one, and no two keys may share a spot.
		Vector3[] locations = factory.buildings.SelectMany(b => b.possibleItemLocations.Select(l => b.transform.position + l + Vector3.up)).ToArray();
		foreach (Key key in keys)
		{
			Assert.Contains(locations, l => (l - key.transform.position).magnitude < 0.01f);
			Assert.Single(keys, k => (k.transform.position - key.transform.position).magnitude < 0.01f);
		}
	}

	[Fact]
	public void AirRunsDownAndTheDiverSuffocatesThenRespawns()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		float air = player.airTime;
		Program.Run("wait 30");
		// Thirty waits cost exactly one unit of air, compared to two decimals.
		Assert.Equal(air - 1, player.airTime, 2);

		player.airTime = 59;
		// Starting from 59 air, the low-air sound plays within one wait, stays silent through the
		// next 240, and sounds again within 60 more.
		Assert.Contains("Sound: Air Low", Game.Output("wait 1"));
		Assert.DoesNotContain("Sound: Air Low", Game.Output("wait 240"));
		Assert.Contains("Sound: Air Low", Game.Output("wait 60"));

		// At x 100 the player is expected to get denser fog and to be pushed back toward smaller
		// x.
		player.transform.position = new Vector3(100, 28, 0);
		Program.Run("wait 1");
		Assert.True(RenderSettings.fogDensity > 0.04f);
		Assert.True(player.rigidbody.velocity.x < 0);

		player.airTime = 0.05f;
		Program.Run("wait 3");
		Assert.True(Game.Shows("Game Over"));
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Game.Click("Respawn?");
		Assert.False(player.gameIsOver);
		// Respawning restores the full 300 air and returns the player to Scenes.start.
		Assert.Equal(300, player.airTime);
		Assert.Equal(Scenes.start, player.transform.position);
	}

	[Fact]
	public void PauseByPOrTheButtonStopsTimeAndTheAirBarShowsTheAir()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		Rect bar = GUI.drawn.First(d => d.text == "Bar").rect;
		// The bar is 1000 wide per 720 air, so 300 air gives about 417, checked to whole units.
		Assert.Equal(1000 * player.airTime / 720, bar.width, 0);
		Assert.True(Game.Shows("04:59"));

		Program.Run("hold P 1");
		Assert.True(Game.Shows("Paused"));
		Program.Run("wait 1");
		float air = player.airTime;
		Program.Run("wait 30");
		Assert.True(Game.Shows("Paused"));
		// Air must be exactly unchanged after 30 waits while paused.
		Assert.Equal(air, player.airTime);
		Program.Run("hold P 1");
		Assert.False(Game.Shows("Paused"));
		Program.Run("wait 1");
		Assert.True(player.airTime < air);

		Game.Click("Pause");
		Program.Run("wait 1");
		Assert.True(Game.Shows("Paused"));
		Game.Click("Pause");
		Program.Run("wait 1");
		Assert.False(Game.Shows("Paused"));
		// Unpausing by the button must restore normal time scale, not leave it at zero.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void OpeningMessagesShowFadeAndGo()
	{
		Game.StartPlayfield();
		List<Messenger.Message> messages = Object.FindObjectOfType<Messenger>().messages;
		string story = messages[0].message, controls = messages[1].message;
		Assert.True(Game.Shows(story));
		Assert.True(Game.Shows(controls));

		Program.Run("wait 885");
		// After 885 waits the story text is mid-fade, with alpha strictly inside the range; 15
		// more remove it while the controls text stays.
		Assert.InRange(GUI.drawn.Last(d => d.text == story).color.a, 0.01f, 0.99f);
		Program.Run("wait 15");
		Assert.False(Game.Shows(story));
		Assert.True(Game.Shows(controls));
	}

	[Fact]
	public void EscapeGoesBackToTheTitleAndPlayBuildsANewCity()
	{
		Game.StartPlayfield();
		Building building = Object.FindObjectOfType<BuildingFactory>().buildings[0];
		Program.Run("hold P 1");
		Program.Run("hold Escape 1");
		Program.Run("wait 1");
		Assert.True(Game.Shows("City Beneath the Surface"));
		Assert.Null(Game.player);

		Game.Click("Play");
		Program.Run("wait 1");
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// see, so this proves the old city was torn down.
		Assert.True(building == null);
		Assert.Equal(21, Object.FindObjectOfType<BuildingFactory>().buildings.Count);
		Assert.NotNull(Game.player);
		Program.Run("wait 30");
		// The rebuilt game's new player starts consuming air again from 300.
		Assert.True(Game.player.airTime < 300);
	}
}
