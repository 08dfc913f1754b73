// The start: registers the levels, loads level 0 and then drives the engine stand-in with the
// commands read from standard input, one a line (see README.md).
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main () {
		Scenes.Register();
		Application.LoadLevel(0);

		string line;
		// The loop ends when the engine asks to quit, when standard input runs out and ReadLine
		// returns null, or on the "quit" command.
		while( !Engine.QuitRequested && (line = Console.ReadLine()) != null ) {
			// Splitting into at most two parts keeps the whole rest of the line as one argument,
			// so "type hello world" gives the command "type" and the argument "hello world".
			string[] words = line.Trim().Split(new char[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : String.Empty;
			switch( words[0] ) {
				// Only "wait" hands its number straight to Engine.Run; the input commands below
				// are each followed by one frame through Step.
				case "wait": Engine.Run(Number(argument)); break;
				case "key": Engine.Key(argument); Step(); break;
				case "click": Engine.Click(argument); Step(); break;
				case "type": Engine.Type(argument); Step(); break;
				case "slide": Engine.Slide(Number(argument)); Step(); break;
				case "press": Engine.Press(); Step(); break;
				case "mouse":
					// The argument must hold two numbers separated by a single space, as in "mouse
					// 120 45".
					string[] position = argument.Split(' ');
					Engine.MousePosition = new Vector2(Number(position[0]), Number(position[1]));
					break;
				case "screen": Console.WriteLine(Engine.Screen); break;
				case "objects": Objects(); break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
	}

	static float Number (string text) {
		// The invariant culture makes "0.5" parse the same way on every machine locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Step () {
		// One frame at the target rate, so a target of 60 advances the engine by about 0.0167
		// seconds.
		Engine.Frame(1.0f / Application.targetFrameRate);
	}

	// Each object's name and position; a line's point count and extent
	static void Objects () {
		foreach( GameObject gameObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[] ) {
			Vector3 p = gameObject.transform.position;
			string text = String.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}, {3:0.00})", gameObject.name, p.x, p.y, p.z);
			LineRenderer line = gameObject.GetComponent<LineRenderer>();
			if( line ) {
				Vector3[] points = line.positions;
				// Both bounds start at the first point, and at zero for a line without points, so
				// the extent begins at 0; the points (0,0), (2,1) and (-1,3) give 3.00 x 3.00.
				Vector3 min = points.Length > 0 ? points[0] : Vector3.zero, max = min;
				foreach( Vector3 point in points ) {
					min = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
					max = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
				}
				text += String.Format(CultureInfo.InvariantCulture, " line: {0} points, extent {1:0.00} x {2:0.00}", points.Length, max.x - min.x, max.y - min.y);
			}
			Console.WriteLine(text);
		}
	}
}
