using UnityEngine;

/// <summary>
/// GameMaster spawns each group at the last TOWNSFOLK-type spawnpoint.
/// </summary>
public class Spawnpoint : MonoBehaviour
{
	/// <summary>
	/// The type of spawnpoint, for the GameMaster to organise.
	/// </summary>
	public SPAWNPOINTTYPE spawnPointType;

	void Start()
	{
		init();
	}

	void init()
	{
		
	}

}
