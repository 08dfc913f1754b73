using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The latest values that the headset reported.
/// </summary>
[Serializable]
public class HeadsetData {
	public int raw;
	public int poorSignalValue;
	public int attention;
	public int meditation;
	public float delta, theta, lowAlpha, highAlpha, lowBeta, highBeta, lowGamma, highGamma;
}

/// <summary>
/// The headset driver: scans for the headset on request, reads its packets and answers the
/// connection panel through messages sent to all from Update.
/// </summary>
public class DataController : MonoBehaviour {

	public HeadsetData headsetData = new HeadsetData();
	private float queryTimeout = 5; // seconds to wait for a candidate's first packet
	public float silenceTimeout = 5; // seconds of silence that count as a lost headset
	public string connectorAddress = String.Empty; // when set, host:port names go here instead

	public bool IsOffHead { get { return headsetData.poorSignalValue >= 200; } }
	public bool IsHeadsetInitialized { get; private set; }
	public bool IsDemo { get; private set; }

	private class Connection {
		public string name;
		public Stream stream;
		public IDisposable port;
		public ConcurrentQueue<byte[]> payloads = new ConcurrentQueue<byte[]>();
		public volatile bool ended;
	}

	private Connection connection;
	private Queue<string> candidates;
	private bool scanning;
	private bool connected;
	private float queryStartTime;
	private float lastPacketTime;
	private List<KeyValuePair<string, object>> messages = new List<KeyValuePair<string, object>>();
	private System.Random random = new System.Random();

	public void Update () {
		if( connection != null ) {
			byte[] payload;
			bool received = false;
			while( connection.payloads.TryDequeue(out payload) ) {
				bool wasOffHead = IsOffHead;
				Parse(payload, headsetData);
				IsHeadsetInitialized = received = true;
				if( IsOffHead && !wasOffHead ) Send("ChangeIsFarAwayState", true);
			}
			if( received ) lastPacketTime = Time.time;

			if( scanning ) {
				if( received ) Connect(connection.name);
				else if( connection.ended || Time.time - queryStartTime > queryTimeout ) NextCandidate();
			}
			else if( connection.ended || Time.time - lastPacketTime > silenceTimeout ) Disconnect();
		}

		// Sent from here, so no answer reaches a script in the middle of its own request
		List<KeyValuePair<string, object>> outgoing = messages;
		messages = new List<KeyValuePair<string, object>>();
		foreach( KeyValuePair<string, object> message in outgoing )
			GameHelper.SendMessageToAll(message.Key, message.Value, SendMessageOptions.DontRequireReceiver);
	}

	// Requests from the connection panel

	/// <summary>
	/// An empty name scans every serial port; "DemoMode" makes its own data; host:port is the
	/// connector service over TCP; any other name is a serial port.
	/// </summary>
	public void OnRequestPortScan (string portName) {
		if( connected || scanning ) return;

		candidates = new Queue<string>(String.IsNullOrEmpty(portName) ? SerialPort.GetPortNames() : new string[] { portName });
		scanning = true;
		Send("OnPortScanStarted", null);
		NextCandidate();
	}

	public void OnRequestPortQueryCancel () {
		if( scanning ) NextCandidate();
	}

	public void OnRequestPortScanCancel () {
		if( !scanning ) return;

		Close();
		scanning = false;
		Send("OnPortScanFailed", null);
	}

	public void OnRequestHeadsetDisconnect () {
		if( connected ) Disconnect();
	}

	public void OnTransmitByte (byte value) {
		if( connection != null && connection.stream != null ) connection.stream.WriteByte(value);
	}

	// Scanning

	private void NextCandidate () {
		Close();
		if( candidates.Count == 0 ) {
			scanning = false;
			Send("OnPortScanFailed", null);
			return;
		}

		string name = candidates.Dequeue();
		if( connectorAddress != String.Empty && IsHostName(name) ) name = connectorAddress;
		Send("OnPortQueryStarted", name);

		if( name == "DemoMode" ) {
			IsDemo = true;
			Connect(name);
			InvokeRepeating("MakeDemoData", 0, 1);
			return;
		}

		connection = new Connection();
		connection.name = name;
		queryStartTime = Time.time;
		Thread reader = new Thread(Read);
		reader.IsBackground = true;
		reader.Start(connection);
	}

	private void Connect (string portName) {
		scanning = false;
		connected = true;
		Send("OnHeadsetConnected", portName);
	}

	private void Disconnect () {
		Close();
		CancelInvoke("MakeDemoData");
		connected = IsDemo = IsHeadsetInitialized = false;
		headsetData = new HeadsetData();
		Send("OnHeadsetDisconnected", null);
	}

	private void Close () {
		if( connection == null ) return;

		connection.ended = true;
		lock( connection ) if( connection.port != null ) connection.port.Dispose();
		connection = null;
	}

	private void Send (string methodName, object value) {
		messages.Add(new KeyValuePair<string, object>(methodName, value));
	}

	private static bool IsHostName (string name) {
		int port;
		int colon = name.LastIndexOf(':');
		return colon > 0 && int.TryParse(name.Substring(colon + 1), out port);
	}

	public void MakeDemoData () {
		headsetData.poorSignalValue = 0;
		headsetData.attention = (int)(50 + 45 * Mathf.Sin(Time.time / 7));
		headsetData.meditation = (int)(50 + 45 * Mathf.Sin(Time.time / 11 + 2));
		headsetData.raw = random.Next(-300, 300);
		float[] bands = new float[8];
		for( int i = 0; i < bands.Length; i++ ) bands[i] = (float)Math.Pow(10, 6 - i * 0.3f + random.NextDouble());
		SetBands(headsetData, bands);
		IsHeadsetInitialized = true;
	}

	// Reading, on a thread of its own so that no frame waits for the headset

	private static void Read (object state) {
		Connection reading = (Connection)state;
		try {
			Stream stream;
			IDisposable port;
			if( IsHostName(reading.name) ) {
				int colon = reading.name.LastIndexOf(':');
				TcpClient client = new TcpClient(reading.name.Substring(0, colon), int.Parse(reading.name.Substring(colon + 1)));
				stream = client.GetStream();
				byte[] config = Encoding.ASCII.GetBytes("{\"enableRawOutput\": true, \"format\": \"BinaryPacket\"}\n");
				stream.Write(config, 0, config.Length);
				port = client;
			}
			else {
				SerialPort serialPort = new SerialPort(reading.name, 57600);
				serialPort.Open();
				stream = serialPort.BaseStream;
				port = serialPort;
			}
			lock( reading ) {
				reading.port = port;
				reading.stream = stream;
				if( reading.ended ) port.Dispose();
			}
			ReadPackets(new BufferedStream(stream), reading.payloads);
		}
		catch( Exception ) {}
		reading.ended = true;
	}

	/// <summary>
	/// Packets: two 0xAA sync bytes, a payload length up to 169, the payload, and a checksum equal to
	/// the low byte of the ones' complement of the payload's sum. Packets that fail it are dropped.
	/// </summary>
	private static void ReadPackets (Stream stream, ConcurrentQueue<byte[]> payloads) {
		while( true ) {
			if( NextByte(stream) != 0xAA || NextByte(stream) != 0xAA ) continue;

			int length = NextByte(stream);
			while( length == 0xAA ) length = NextByte(stream);
			if( length > 169 ) continue;

			byte[] payload = new byte[length];
			int sum = 0;
			for( int i = 0; i < length; i++ ) sum += payload[i] = (byte)NextByte(stream);
			if( ((~sum) & 0xFF) == NextByte(stream) ) payloads.Enqueue(payload);
		}
	}

	private static int NextByte (Stream stream) {
		int value = stream.ReadByte();
		if( value < 0 ) throw new EndOfStreamException();
		return value;
	}

	/// <summary>
	/// Rows of the payload: any number of 0x55 extended-code bytes, a code, a length byte for codes
	/// 0x80 and above, then the value. Extended and unknown codes are skipped by their length.
	/// </summary>
	private static void Parse (byte[] payload, HeadsetData data) {
		int i = 0;
		while( i < payload.Length ) {
			int extendedLevel = 0;
			while( i < payload.Length && payload[i] == 0x55 ) { extendedLevel++; i++; }
			if( i >= payload.Length ) break;

			int code = payload[i++];
			int length = 1;
			if( code >= 0x80 ) {
				if( i >= payload.Length ) break;
				length = payload[i++];
			}
			if( i + length > payload.Length ) break;

			if( extendedLevel == 0 ) switch( code ) {
				case 0x02: data.poorSignalValue = payload[i]; break;
				case 0x04: data.attention = payload[i]; break;
				case 0x05: data.meditation = payload[i]; break;
				case 0x80: data.raw = (short)((payload[i] << 8) | payload[i + 1]); break;
				case 0x83:
					float[] bands = new float[8];
					for( int j = 0; j < bands.Length; j++ )
						bands[j] = (payload[i + 3 * j] << 16) | (payload[i + 3 * j + 1] << 8) | payload[i + 3 * j + 2];
					SetBands(data, bands);
					break;
			}
			i += length;
		}
	}

	// Delta, theta, low alpha, high alpha, low beta, high beta, low gamma, mid gamma
	private static void SetBands (HeadsetData data, float[] bands) {
		data.delta = bands[0];
		data.theta = bands[1];
		data.lowAlpha = bands[2];
		data.highAlpha = bands[3];
		data.lowBeta = bands[4];
		data.highBeta = bands[5];
		data.lowGamma = bands[6];
		data.highGamma = bands[7];
	}
}
