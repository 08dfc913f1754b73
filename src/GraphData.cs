using System.Collections.Generic;

/// <summary>
/// The last values of one band, and where the newest stands among them.
/// </summary>
public class GraphData {

	private int size;
	private List<float> values = new List<float>();

	public GraphData (int size) {
		this.size = size;
	}

	public void Add (float value) {
		// The log10 of a power of zero is no reading
		if( float.IsInfinity(value) || float.IsNaN(value) ) return;

		values.Add(value);
		if( values.Count > size ) values.RemoveAt(0);
	}

	/// <summary>
	/// 0 for the smallest kept value, 1 for the largest, 0.5 while they are equal.
	/// </summary>
	public float NormalizedValue {
		get {
			if( values.Count == 0 ) return 0.5f;

			float min = values[0], max = values[0];
			foreach( float value in values ) {
				if( value < min ) min = value;
				if( value > max ) max = value;
			}
			return max == min ? 0.5f : (values[values.Count - 1] - min) / (max - min);
		}
	}
}
