/// <summary>
/// Six named states for an AI character, ending with dead and despawning.
/// </summary>
public enum AI_STATE
{
	ON_THE_ROAD,
	WANDERING,
	IN_CASTLE,
	FIGHTING_DRAGON,
	DEAD,
	DESPAWNING
}
