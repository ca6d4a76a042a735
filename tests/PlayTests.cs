/*
 * Plays the game through the same typed commands as the console start, then checks game state and
 * what the last Repaint pass drew. Every test begins with Game.StartPlayfield, which loads the
 * Title, clicks Play and runs a frame. Frames are 1/30 s, so "wait 30" is one second of game time.
 * Objects are moved by hand and then a frame is run, because the physics step reports a trigger
 * only when a touch begins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs that rest on touching and moving: swimming, keys, prisons, powers, oracle, shark, endings
public class PlayTests
{
	[Fact]
	public void SwimmingMovesTheDiverAndTheMousePitchesTheCamera()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		Rigidbody body = player.rigidbody;
		Vector3 p = player.transform.position;
		// Thirty frames of W is one second of forward swimming, and the captured output shows that
		// the swim sound played.
		Assert.Contains("Sound: Swim", Game.Output("hold W 30"));
		Vector3 forward = player.transform.position - p;
		Assert.True(forward.z > 1 && System.Math.Abs(forward.x) < 0.001f);

		body.velocity = Vector3.zero;
		p = player.transform.position;
		Program.Run("hold S 30");
		// Backing up with S for the same 30 frames from rest covers half the forward distance, to
		// three decimals.
		Assert.Equal(-forward.z / 2, (player.transform.position - p).z, 3);

		body.velocity = Vector3.zero;
		p = player.transform.position;
		Program.Run("hold E 30");
		Assert.True((player.transform.position - p).x > 1);
		Program.Run("hold Space 30");
		Assert.True(body.velocity.y > 0);
		// Z for 60 frames must outweigh the upward speed left over from Space, so that the
		// velocity ends below zero.
		Program.Run("hold Z 60");
		Assert.True(body.velocity.y < 0);

		Program.Run("hold D 30");
		Assert.True(player.heading > 10);
		float heading = player.heading;
		Program.Run("wait 1");
		Program.Run("hold A 30");
		Assert.True(player.heading < heading);

		Camera camera = Camera.main;
		CameraController cameraController = camera.GetComponent<CameraController>();
		Settings.current.invertMouse = false;
		Program.Run("mouse 10 3");
		// Ten per frame for three frames without inversion gives 3 × -10 = -30 of pitch.
		Assert.Equal(-30, cameraController.pitch);
		Settings.current.invertMouse = true;
		Program.Run("mouse 10 2");
		Assert.Equal(-10, cameraController.pitch);
		// Inverted, this would add 150 to -10 and reach 140, so the asserted 70 is where the pitch
		// stops.
		Program.Run("mouse 50 3");
		Assert.Equal(70, cameraController.pitch);
		Settings.current.invertMouse = false;
		body.velocity = Vector3.zero;
		Program.Run("wait 1");
		// With the body stopped, one frame puts the camera exactly 1.6 above the player.
		Assert.Equal(player.transform.position + Vector3.up * 1.6f, camera.transform.position);
	}

	[Fact]
	public void TouchingAKeyTakesItUnlessOneIsHeld()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		Key key = Game.Key(1);
		// The position is set directly rather than through Visit because no touch has begun yet,
		// so one frame starts it.
		player.transform.position = key.transform.position;
		Assert.Contains("Sound: Key", Game.Output("wait 1"));
		Assert.Equal(1, player.currentKey);
		Assert.True(key == null);
		Assert.True(Game.Shows(player.keyMessages[0]));

		Key other = Game.Key(2);
		// A second key is touched while the first is held: it stays in the scene and the held key
		// does not change.
		Game.Visit(other.transform.position);
		Assert.True(other != null);
		Assert.Equal(1, player.currentKey);
		Assert.True(Game.Shows("You are already holding an item and cannot pick up another."));
	}

	[Fact]
	public void PrisonsWelcomeOpenWithTheirOwnKeysAndGoWhenFree()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		Prison[] prisons = Enumerable.Range(1, 4).Select(Game.Prison).ToArray();
		// Air is set to 100 so the changes below can be read off (about 100, then 220, then 460);
		// the ranges allow for the frames spent in Visit.
		player.airTime = 100;
		Game.Visit(prisons[3].transform.position);
		Assert.True(prisons[3].wasWelcomed);
		Assert.True(Game.Shows(prisons[3].unlockMessages[7]));
		Assert.InRange(player.airTime, 99, 100);

		Game.Visit(Game.Key(1).transform.position);
		// The type 2 prison is visited while holding the type 1 key, so its locks stay at 5 and
		// the key stays held.
		Game.Visit(prisons[1].transform.position);
		Assert.InRange(player.airTime, 219, 220);
		Assert.Equal(5, prisons[1].locks);
		Assert.Equal(1, player.currentKey);

		Game.Visit(prisons[0].transform.position);
		Assert.InRange(player.airTime, 459, 460);
		Assert.Equal(3, prisons[0].locks);
		Assert.Equal(1, player.keysDelivered);
		Assert.Equal(0, player.currentKey);
		Assert.True(Game.Shows(prisons[0].unlockMessages[3]));

		// Free reads the locks still left (3 here) and makes one key-and-prison round for each.
		Game.Free(1);
		Assert.True(prisons[0] == null);
		Assert.True(player.isSharkFriend);
		Assert.True(Game.Shows(prisons[0].unlockMessages[0]));
	}

	[Fact]
	public void PowersBoltRamInsightThrustAndSharkFriend()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		player.rigidbody.velocity = Vector3.zero;
		Program.Run("hold W 1");
		// The forward speed from one frame of W at rest is the base that the doubled thrust is
		// checked against.
		float thrust = player.rigidbody.velocity.z;

		// Zeus's bolt, from a key delivered: one wall, then it fades
		Game.Visit(Game.Key(2).transform.position);
		Game.Visit(Game.Prison(2).transform.position);
		Assert.True(Game.Shows("The power of the gods has made you so strong that you feel like you could punch a wall. Press R to use the power of the gods."));
		GameObject wall = Game.FaceWall(2);
		Program.Run("hold R 1");
		Assert.True(wall == null);
		Assert.True(Game.Shows("Your deific strength fades and you return to normal."));
		wall = Game.FaceWall(2);
		Program.Run("hold R 1");
		// A second R near a wall does nothing, since the bolt was spent on the first.
		Assert.True(wall != null);

		// Ares's ram: within 2.5, for good
		Game.Free(3);
		wall = Game.FaceWall(3);
		Program.Run("hold R 1");
		Assert.True(wall != null);
		for (int i = 0; i < 2; i++)
		{
			wall = Game.FaceWall(2);
			Program.Run("hold R 1");
			Assert.True(wall == null);
		}

		Game.Free(2);
		Program.Run("wait 30");
		Assert.True(player.insightCamera.enabled);

		Game.Free(4);
		player.transform.position = Scenes.start;
		player.rigidbody.velocity = Vector3.zero;
		player.heading = 0;
		Program.Run("hold W 1");
		// Back at the start, at rest and with heading 0, one frame of W now gives twice the first
		// thrust, to four decimals.
		Assert.Equal(2 * thrust, player.rigidbody.velocity.z, 4);

		Game.Free(1);
		Object.FindObjectOfType<Shark>().transform.position = player.transform.position;
		// The shark sits on the player, so a trigger touch begins, but Shark.OnTriggerEnter skips
		// a shark friend.
		Program.Run("wait 2");
		Assert.False(player.gameIsOver);
	}

	[Fact]
	public void TheOracleGivesInsightThenHidesForTwoMinutes()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		// The shark is moved 1000 away, so at its default speed of 2.5 it closes only about 300 in
		// this test's roughly two minutes.
		Object.FindObjectOfType<Shark>().transform.position = new Vector3(0, 0, 1000);
		Oracle oracle = Object.FindObjectOfType<Oracle>();
		Game.Visit(oracle.transform.position);
		Program.Run("wait 1");
		Assert.True(player.insightCamera.enabled);
		Assert.False(oracle.renderer.enabled);

		// 450 frames is 15 s, after which insight is off, and touching the hidden oracle gives
		// none.
		Program.Run("wait 450");
		Assert.False(player.insightCamera.enabled);
		Game.Visit(oracle.transform.position);
		Program.Run("wait 1");
		Assert.False(player.insightCamera.enabled);

		player.transform.position = Scenes.start;
		// 3150 frames is 105 s; with the frames before it, this comes just past 120 s from the
		// first touch, and the oracle shows again.
		Program.Run("wait 3150");
		Assert.True(oracle.renderer.enabled);
		Game.Visit(oracle.transform.position);
		Program.Run("wait 1");
		Assert.True(player.insightCamera.enabled);
	}

	[Fact]
	public void TheSharkSwimsToThePlayerAndEatsThem()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		Shark shark = Object.FindObjectOfType<Shark>();
		float distance = (shark.transform.position - player.transform.position).magnitude;
		Program.Run("wait 30");
		// Thirty frames is one second, so the shark, moving straight at a player who stands still,
		// is one speed (2.5) closer, to two decimals.
		Assert.Equal(distance - shark.speed, (shark.transform.position - player.transform.position).magnitude, 2);

		Game.Visit(shark.transform.position);
		Assert.True(player.gameIsOver);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.True(Game.Shows("Game Over"));
	}

	[Fact]
	public void TheHudShowsWelcomedPrisonsWithTheirLocksAndTheHeldItem()
	{
		Game.StartPlayfield();
		Assert.True(Game.Shows("Key Icon 5"));
		Assert.True(Game.Shows("3"));
		Assert.False(Game.Shows("Key Icon 1"));

		Game.Visit(Game.Key(1).transform.position);
		Assert.True(Game.Shows("Holding: "));
		// While a key is held, its icon is drawn 50 × 50 at (1350, 50), near the right edge of the
		// 1600-wide screen.
		Assert.Equal(new Rect(1350, 50, 50, 50), GUI.drawn.Last(d => d.text == "Key Icon 1").rect);
		Game.Visit(Game.Prison(1).transform.position);
		Assert.False(Game.Shows("Holding: "));
		GUI.Drawn icon = GUI.drawn.First(d => d.text == "Key Icon 1");
		// After the delivery the type 1 icon joins the list, and the text drawn 50 to its right on
		// the same row is its lock count, 3.
		Assert.Equal("3", GUI.drawn.Last(d => d.rect.y == icon.rect.y && d.rect.x == icon.rect.x + 50).text);
	}

	[Fact]
	public void TwentyTwoKeysBringZeussKeyAndItRaisesAtlantis()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		for (int type = 1; type <= 4; type++)
		{
			Game.Free(type);
		}
		Assert.Equal(22, player.keysDelivered);
		Key zeusKey = Game.Key(6);
		Assert.Equal(new Vector3(0, -39, 0), zeusKey.transform.position);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Zeus Portal(Clone)");
		Assert.True(Game.Shows("The way to the final key is now open. Retrieve it to claim your destiny as Zeus's Champion!"));
		Assert.True(Game.Shows("Key Icon 6"));

		Building building = Object.FindObjectOfType<BuildingFactory>().buildings[0];
		Game.Visit(zeusKey.transform.position);
		// 1680 frames is 56 s of the ending, in which the building rises above 150 and the shark
		// is removed.
		Program.Run("wait 1680");
		Assert.True(building.transform.position.y > 150);
		Assert.Null(Object.FindObjectOfType<Shark>());
		Assert.True(Game.Shows("You Win"));
		Assert.Contains(GUI.drawn, d => d.text.StartsWith("Well, admittedly"));

		// The end screen's Menu button brings back the Title after one more frame.
		Game.Click("Menu");
		Program.Run("wait 1");
		Assert.True(Game.Shows("City Beneath the Surface"));
	}

	[Fact]
	public void ThreeRingsLetTheSubmarineLeave()
	{
		Game.StartPlayfield();
		Player player = Game.player;
		for (int ring = 0; ring < 3; ring++)
		{
			Game.Visit(Game.Key(5).transform.position);
			Assert.True(Game.Shows(player.subPartMessages[ring]));
			// Each ring is carried back to the start before the next one is fetched.
			Game.Visit(Scenes.start);
		}
		Assert.True(player.gameIsWon);
		// 1230 frames is 41 s of the ending, in which two splashes are made and the submarine
		// rises above 455.8.
		Program.Run("wait 1230");
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Splash(Clone)"));
		Assert.True(GameObject.FindGameObjectWithTag("Submarine").transform.position.y > 455.8f);
		Assert.True(Game.Shows("You Win"));
		Assert.Contains(GUI.drawn, d => d.text.StartsWith("Well here you are"));
	}
}
