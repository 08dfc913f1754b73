using UnityEngine;

public class GameHelper {

	/// <summary>
	/// Sends the message to every GameObject in the level.
	/// </summary>
	public static void SendMessageToAll (string methodName, object value, SendMessageOptions options) {
		GameObject[] objects = Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach( GameObject obj in objects ) obj.SendMessage(methodName, value, options);
	}
}
