/*
 * Static helpers that average an array of floats or vectors by summing every element and dividing
 * by the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Utils : MonoBehaviour {
	
	public static float AverageFloat(float[] values) {
		float sum = 0f;
		float count = 0f;
		for (int kk = 0; kk < values.Length; kk++) {
			sum += values[kk];
			count += 1f;
		}
		// An empty array gives 0/0, which is NaN; {1, 2, 3} gives 6 / 3 = 2.
		return (sum / count);
	}
	public static Vector3 AverageVector3(Vector3[] values) {
		Vector3 sum = Vector3.zero;
		float count = 0f;
		for (int kk = 0; kk < values.Length; kk++) {
			sum += values[kk];
			count += 1f;
		}
		return (sum / count);
	}
}
