using UnityEngine;

[System.Serializable]
public enum State {
        Disconnected, // The COM port is closed, or the dongle unplugged
        Scanning,     // Looking for the headset
        Connected,    // The connection with the headset is established
        /// <summary>
        /// Disconnect has been asked for but is not yet complete.
        /// </summary>
        DisconnectRequested,
        /// <summary>
        /// Waiting before an automatic reconnect attempt.
        /// </summary>
        ReconnectCountdown,
        Reconnecting
    }
