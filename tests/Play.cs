using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the start does: its levels, level 0, then frames and input.
/// </summary>
public static class Play {

	public static DataController Driver { get { return GameObject.Find("ThinkGear").GetComponent<DataController>(); } }

	/// <summary>
	/// A fresh start with PlayerPrefs in the given file (a new one when none), run on to the display.
	/// </summary>
	public static void Begin (string prefsFile = null) {
		Engine.PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Engine.Reset();
		UserStatus.hasBannerDisplayed = UserStatus.isMenuDisplayed = UserStatus.isHelpEnabled = UserStatus.isMouseIdle = UserStatus.isAdvancedModeEnabled = false;
		Scenes.Register();
		Application.LoadLevel(0);
		Frames(2.5f);
		Assert.Equal(2, Application.loadedLevel);
	}

	public static void Frames (float seconds) {
		for( float time = 0; time < seconds; time += 0.02f ) Engine.Frame(0.02f);
	}

	public static void Click (string text) {
		Engine.Click(text);
		Engine.Frame(0.02f);
	}

	// The key's frame, and one more for what the scripts change after it
	public static void Key (string key) {
		Engine.Key(key);
		Frames(0.04f);
	}

	/// <summary>
	/// Frames, with a pause of real time each, until the condition holds (false after ten seconds).
	/// </summary>
	public static bool Until (Func<bool> condition) {
		for( int i = 0; i < 1000 && !condition(); i++ ) {
			Thread.Sleep(10);
			Engine.Frame(0.02f);
		}
		return condition();
	}

	public static bool Shows (string line) {
		return Engine.Screen.Contains(line + "\n") || Engine.Screen.EndsWith(line);
	}

	/// <summary>
	/// Connect from the connection panel, answered by the headset on its own port.
	/// </summary>
	public static void Connect (Headset headset, byte[] payload) {
		Driver.connectorAddress = headset.Address;
		Click("Connect");
		headset.Accept();
		headset.Send(payload);
		Assert.True(Until(() => Shows("button: Disconnect")));
	}

	/// <summary>
	/// Past the banner, and through the dock to a game.
	/// </summary>
	public static void OpenLevel (string name) {
		Click("Continue");
		Frames(0.6f);
		Engine.MousePosition = new Vector2(500, 300);
		Frames(0.1f);
		Click(name);
		Engine.Frame(0.02f);
		Assert.Equal(name, Application.loadedLevelName);
	}
}

/// <summary>
/// The headset's connector service, on a free port of this machine.
/// </summary>
public class Headset : IDisposable {

	private TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	private TcpClient client;

	public Headset () { listener.Start(); }

	public string Address { get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public void Accept () {
		client = listener.AcceptTcpClient();
		Assert.Equal('{', (char)client.GetStream().ReadByte());
	}

	public void Send (byte[] payload, int checksumError = 0) {
		int sum = 0;
		foreach( byte value in payload ) sum += value;
		byte[] packet = new byte[payload.Length + 4];
		packet[0] = packet[1] = 0xAA;
		packet[2] = (byte)payload.Length;
		payload.CopyTo(packet, 3);
		packet[packet.Length - 1] = (byte)(~sum + checksumError);
		client.GetStream().Write(packet, 0, packet.Length);
	}

	/// <summary>
	/// Poor signal, attention, meditation, the eight bands (each its power) and raw.
	/// </summary>
	public static byte[] Values (int poorSignal, int attention, int meditation, int[] bands, short raw) {
		byte[] payload = new byte[36];
		payload[0] = 0x02; payload[1] = (byte)poorSignal;
		payload[2] = 0x04; payload[3] = (byte)attention;
		payload[4] = 0x05; payload[5] = (byte)meditation;
		payload[6] = 0x83; payload[7] = 24;
		for( int i = 0; i < 8; i++ ) {
			payload[8 + 3 * i] = (byte)(bands[i] >> 16);
			payload[9 + 3 * i] = (byte)(bands[i] >> 8);
			payload[10 + 3 * i] = (byte)bands[i];
		}
		payload[32] = 0x80; payload[33] = 2; payload[34] = (byte)(raw >> 8); payload[35] = (byte)raw;
		return payload;
	}

	public static byte[] Values (int attention, int meditation) {
		return Values(0, attention, meditation, new int[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 }, 0);
	}

	public void Drop () { client.Close(); }

	public bool Pending () { return listener.Pending(); }

	public void Dispose () {
		if( client != null ) client.Close();
		listener.Stop();
	}
}
