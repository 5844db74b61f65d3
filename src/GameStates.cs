/// <summary>
/// Four game states: main menu, in game, paused and result screen.
/// </summary>
public enum GameStates
{
	MAIN_MENU,
	IN_GAME,
	PAUSED,
	RESULT_SCREEN
}
