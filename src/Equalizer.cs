using UnityEngine;

/// <summary>
/// The power bars under the name that HelpGUI finds them by.
/// </summary>
public class Equalizer : PowerSpectrumGraph {
}
