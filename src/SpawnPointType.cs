/// <summary>
/// Names three kinds of spawn point: townsfolk, something else and ending.
/// </summary>
public enum SPAWNPOINTTYPE
{
	TOWNSFOLK,
	SOMETHINGELSE,
	ENDING
}
