using UnityEngine;
using System;

/// <summary>
/// Serializable so lure settings can be edited in the Unity inspector.
/// </summary>
[Serializable]
public struct Lure {
	//just a struct to hold info about each lure.
	//for convenience, it has all public members.
	
	public string lureType;
	public float lureStrength;
	public string modifier;
	public float lureRadius;

}
