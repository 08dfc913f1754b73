/*
 * Drives the whole program through Play with a headset on a loopback port and checks what the
 * display gets from it: band powers in the equalizer and its bars, the main line's curve and the
 * switch between visualizations, the two dials, and the menu toggles. The headset tests start from
 * Play.Begin, connect with a payload from Headset.Values and run frames of 0.02 seconds. Each test
 * then reads component fields or the text of Engine.Screen.
 */
using System;
using UnityEngine;
using Xunit;

public class DisplayTests {

	/// <summary>
	/// The first band is the largest, so the equalizer's first value, log10 of 100000, is 5; each
	/// value fits the three bytes a band gets in Headset.Values.
	/// </summary>
	static readonly int[] bands = { 100000, 20000, 30000, 40000, 50000, 60000, 70000, 80000 };

	[Fact]
	public void BandPowersReachThePowerBarsAndTheirRects () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(0, 50, 50, bands, 0));
			Play.Frames(1);

			Equalizer equalizer = GameObject.FindWithTag("Equalizer").GetComponent<Equalizer>();
			Assert.Equal(5, equalizer.values[0], 3);
			Assert.Equal(Math.Log10(80000), equalizer.values[7], 3);
			Rect[] rects = equalizer.getPowerRects();
			Assert.Equal(8, rects.Length);
			Assert.True(rects[0].x < rects[1].x && rects[6].x < rects[7].x);
			// With the stub screen 1024 wide, the first bar starts at 0.6 of it, 614.4.
			Assert.Equal(0.6f * 1024, rects[0].x, 1);
		}
	}

	[Fact]
	public void TheCurveFollowsTheBandsAndLeftAndRightStepThroughTheVisualizations () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(0, 50, 50, new int[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 }, 0));
			Play.Frames(1);
			headset.Send(Headset.Values(0, 50, 50, new int[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 100000 }, 0));
			// Waits in real time until the driver has read the packet with the raised eighth band,
			// then gives the curve four seconds to follow.
			Assert.True(Play.Until(() => Play.Driver.headsetData.highGamma == 100000));
			Play.Frames(4);

			// The strongest band reaches the full extent, 2 units; the others 0.8 of it
			Vector3[] curve = GameObject.Find("MainLine").GetComponent<LineRenderer>().positions;
			Assert.Equal(2.0f, curve[7 * 20].magnitude, 1);
			Assert.Equal(1.6f, curve[0].magnitude, 1);

			Assert.True(Play.Shows("guitext: Curves"));
			// Left from Curves gives Rings and left again gives Curves, and right from Curves also
			// gives Rings, so the steps wrap around.
			Play.Key("left");
			Assert.True(Play.Shows("guitext: Rings"));
			Play.Key("left");
			Assert.True(Play.Shows("guitext: Curves"));
			Play.Key("right");
			Assert.True(Play.Shows("guitext: Rings"));
		}
	}

	[Fact]
	public void TheAttentionDialFollowsAttention () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(70, 40));
			// 0.1 seconds is five frames; the dials must show the values as sent, 70 and 40.
			Play.Frames(0.1f);

			Assert.Equal(70, GameObject.Find("Attention Dial").GetComponent<ValueDial>().value);
			Assert.Equal(40, GameObject.Find("Meditation Dial").GetComponent<ValueDial>().value);
		}
	}

	[Fact]
	public void TheMenuTogglesReachTheDataReadoutAxesAndFrameRate () {
		// No headset is connected in this test, so the data readout shows attention 0.
		Play.Begin();
		Play.Key("escape");
		Play.Click("Show data");
		Play.Click("Show axes");
		Play.Key("`");
		Play.Click("Show frame rate");
		// The slide to 30 must end with Application.targetFrameRate at 30, and after 1.1 seconds
		// of frames the screen must carry an fps readout.
		Engine.Slide(30);
		Play.Frames(1.1f);

		Assert.True(Play.Shows("label: Attention: 0"));
		Assert.False(Play.Shows("texture: axes"));
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Contains(" fps", Engine.Screen);
	}
}
