/// <summary>
/// Four game phases, declared from entered through in progress to ended.
/// </summary>
public enum GAMESTATE
{
	ENTERED,
	WAITINGTOSTART,
	INPROGRESS,
	ENDED
}
