// Stand-in for the EEG headset and its connector service: serves binary packets built from CSV rows over TCP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

class Program {

	static int Main(string[] args)
	{
		int port = 13854;
		string csvPath = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--port" && i + 1 < args.Length)
				port = int.Parse(args[++i]);
			else
				csvPath = args[i];
		}
		if (csvPath == null) {
			Console.Error.WriteLine("usage: HeadsetConnector [--port N] <file.csv>");
			return 1;
		}

		List<int[]> rows = new List<int[]>();
		foreach (string line in File.ReadAllLines(csvPath)) {
			string t = line.Trim();
			if (t.Length == 0 || t.StartsWith("#"))
				continue;
			string[] parts = t.Split(',');
			int[] values = new int[12];
			for (int i = 0; i < 12; i++)
				values[i] = int.Parse(parts[i].Trim());
			rows.Add(values);
		}

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Listening on 127.0.0.1:" + port);
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				Console.WriteLine("Client connected: " + client.Client.RemoteEndPoint);
				try {
					Serve(client.GetStream(), rows);
				} catch (IOException) {
				}
				Console.WriteLine("Client closed");
			}
		}
	}

	static void Serve(NetworkStream stream, List<int[]> rows)
	{
		int b;
		while ((b = stream.ReadByte()) != -1 && b != '\n') {
		}
		foreach (int[] row in rows) {
			byte[] packet = BuildPacket(row);
			stream.Write(packet, 0, packet.Length);
			Thread.Sleep(1000);
		}
	}

	static byte[] BuildPacket(int[] v)
	{
		List<byte> payload = new List<byte>();
		payload.Add(0x02);
		payload.Add((byte)v[0]);
		payload.Add(0x04);
		payload.Add((byte)v[1]);
		payload.Add(0x05);
		payload.Add((byte)v[2]);
		payload.Add(0x83);
		payload.Add(24);
		for (int i = 3; i < 11; i++) {
			payload.Add((byte)(v[i] >> 16));
			payload.Add((byte)(v[i] >> 8));
			payload.Add((byte)v[i]);
		}
		short raw = (short)v[11];
		payload.Add(0x80);
		payload.Add(2);
		payload.Add((byte)(raw >> 8));
		payload.Add((byte)raw);

		int sum = 0;
		foreach (byte p in payload)
			sum += p;
		List<byte> packet = new List<byte> { 0xAA, 0xAA, (byte)payload.Count };
		packet.AddRange(payload);
		packet.Add((byte)(~sum & 0xFF));
		return packet.ToArray();
	}
}
