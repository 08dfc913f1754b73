/*
 * Plays the two games opened from the dock, with a headset sending fixed attention and meditation,
 * and checks the results. Full attention burns and destroys the barrel and another is selected,
 * full meditation lifts the sphere, and the barrel's fire starts and stops with attention. Begin
 * runs the start, connects, raises the driver's silence timeout and opens the level by name,
 * returning the GameController.
 */
using UnityEngine;
using Xunit;

public class GameTests {

	static GameController Begin (Headset headset, string level, int attention, int meditation) {
		Play.Begin();
		Play.Connect(headset, Headset.Values(attention, meditation));
		// The games run many seconds of frames faster than the headset's packets come
		Play.Driver.silenceTimeout = 1000;
		Play.OpenLevel(level);
		return GameObject.Find("GameController").GetComponent<GameController>();
	}

	[Fact]
	public void AttentionBurnsTheBarrelUntilItExplodesAndANewOneComes () {
		using( Headset headset = new Headset() ) {
			GameController game = Begin(headset, "Attention", 100, 0);
			Attributes player = GameObject.Find("Player").GetComponent<Attributes>();
			GameObject first = player.selectedObject;

			Play.Frames(25);
			// 25 seconds is 1250 frames; by then the first barrel must be gone and another
			// selected, with the best burn time between 5 and 25 seconds.
			Assert.False(first);
			Assert.True(player.selectedObject);
			Assert.InRange(game.bestBurnTime, 5, 25);
		}
	}

	[Fact]
	public void MeditationFloatsTheSphere () {
		using( Headset headset = new Headset() ) {
			GameController game = Begin(headset, "Meditation", 0, 100);
			Play.Frames(8);

			Assert.True(GameObject.Find("Player").GetComponent<Attributes>().selectedObject.transform.position.y > 1);
			Assert.True(game.bestFloatTime > 2);
			Assert.True(game.bestFloatHeight > 1);
		}
	}

	[Fact]
	public void TheBarrelCatchesFireBelowItsThresholdAndRecoversAboveIt () {
		using( Headset headset = new Headset() ) {
			Begin(headset, "Attention", 100, 0);
			Burnable barrel = GameObject.Find("Player").GetComponent<Attributes>().selectedObject.GetComponent<Burnable>();

			// At most 1000 frames, 20 seconds, for the fire to start; the loop stops as soon as it
			// does.
			for( int i = 0; i < 1000 && !barrel.onFire; i++ ) Engine.Frame(0.02f);
			Assert.True(barrel.onFire);
			Assert.True(GameObject.Find("Fire(Clone)"));

			headset.Send(Headset.Values(0, 0));
			Assert.True(Play.Until(() => Play.Driver.headsetData.attention == 0));
			// Up to 2000 frames, 40 seconds, with attention 0 for the fire to go out, and the
			// barrel itself must still exist afterwards.
			for( int i = 0; i < 2000 && barrel.onFire; i++ ) Engine.Frame(0.02f);
			Assert.False(barrel.onFire);
			Assert.True(barrel);
			Assert.False(GameObject.Find("Fire(Clone)"));
		}
	}
}
