/*
 * Names the kinds of display a caller can pick from.
 */
using UnityEngine;

[System.Serializable]
public enum DisplayType {
    NeuroSky,
    Other
}
