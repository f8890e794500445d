/*
 * Contract for things that can be lured toward a target object and told on arrival.
 */
using UnityEngine;

public interface ILurable {
	bool GetLured(Lure lure, GameObject luredTo);
	void ReachedWanderTarget(string dueTo);
}
