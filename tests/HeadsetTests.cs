/*
 * Checks the connection to the headset: reading packets, dropping bad ones, the Skip and
 * failed-scan paths, reconnecting after a lost connection, and Disconnect. Each test runs the
 * program through Play against a Headset listening on a loopback port. The program connects out to
 * it, and the test answers with packets framed by Headset.Send.
 */
using UnityEngine;
using Xunit;

public class HeadsetTests {

	[Fact]
	public void ConnectReachesConnectedWithTheHeadsetsValues () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(20, 70, 40, new int[] { 800000, 2, 3, 4, 5, 6, 7, 65536 }, -1234));

			HeadsetData data = Play.Driver.headsetData;
			Assert.True(Play.Driver.IsHeadsetInitialized);
			// Bands travel in three bytes, so 800000 and 65536 arrive whole, and raw is a signed
			// 16-bit value, so -1234 keeps its sign.
			Assert.Equal(new float[] { 20, 70, 40, 800000, 65536, -1234 }, new float[] { data.poorSignalValue, data.attention, data.meditation, data.delta, data.highGamma, data.raw });
			Play.Frames(1);
			Assert.True(Play.Shows("texture: signal5"));
		}
	}

	[Fact]
	public void PacketsWithABadChecksumAreDroppedAndExtendedAndUnknownCodesSkipped () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, new byte[] { 0x04, 33, 0x90, 2, 0x04, 0x63, 0x55, 0x04, 16, 0x55, 0x55, 0x80, 2, 0, 1 });
			// Sent with its checksum off by one, so it is dropped: attention stays at 33 from the
			// first packet, while the next good packet sets poor signal to 10.
			headset.Send(new byte[] { 0x04, 99 }, 1);
			headset.Send(new byte[] { 0x02, 10 });

			Assert.True(Play.Until(() => Play.Driver.headsetData.poorSignalValue == 10));
			Assert.Equal(33, Play.Driver.headsetData.attention);
			Assert.Equal(0, Play.Driver.headsetData.raw);
		}
	}

	[Fact]
	public void SkipAndAFailedScanGoBackToDisconnected () {
		// The test never calls Accept or Send on this headset, so no packet arrives and the scan
		// can only end by Skip.
		Headset silent = new Headset();
		Play.Begin();
		Play.Driver.connectorAddress = silent.Address;
		Play.Click("Connect");
		Assert.True(Play.Until(() => Engine.Screen.Contains("label: Scanning " + silent.Address)));
		Play.Click("Skip");
		Play.Frames(0.1f);
		Assert.True(Play.Shows("button: Connect"));

		// Disposing stops the listener, so the second Connect fails and the panel returns to
		// Connect without an initialized headset.
		silent.Dispose();
		Play.Click("Connect");
		Assert.True(Play.Until(() => Play.Shows("button: Connect")));
		Assert.False(Play.Driver.IsHeadsetInitialized);
	}

	[Fact]
	public void ALostHeadsetCountsDownToAReconnectOnItsPortThatStopEnds () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(70, 40));
			headset.Drop();

			Assert.True(Play.Until(() => Play.Shows("label: Reconnecting...")));
			Assert.True(Play.Shows("button: Stop"));
			Assert.Equal(0, Play.Driver.headsetData.attention);

			// Waits until the program's reconnect reaches the same listener, so the retry must use
			// the port it had.
			Assert.True(Play.Until(headset.Pending));
			headset.Accept();
			headset.Send(Headset.Values(60, 40));
			Assert.True(Play.Until(() => Play.Shows("button: Disconnect") && Play.Driver.headsetData.attention == 60));

			// Stop while retrying ends the reconnect
			headset.Drop();
			Assert.True(Play.Until(() => Engine.Screen.Contains("label: Retrying")));
			Play.Click("Stop");
			Play.Frames(6);
			Assert.True(Play.Shows("button: Connect"));
		}
	}

	[Fact]
	public void DisconnectGoesBackToDisconnected () {
		using( Headset headset = new Headset() ) {
			Play.Begin();
			Play.Connect(headset, Headset.Values(70, 40));
			Play.Click("Disconnect");
			Play.Frames(0.1f);

			Assert.True(Play.Shows("button: Connect"));
			Assert.False(Play.Driver.IsHeadsetInitialized);
			Assert.Equal(0, Play.Driver.headsetData.attention);
		}
	}
}
