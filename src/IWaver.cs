/*
 * Contract for objects that play a wave effect at a given position.
 */
using UnityEngine;

public interface IWaver
{
	void WaveEffect (Vector3 atPosition);
}
