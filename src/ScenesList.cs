/// <summary>
/// Three scene entries: the first scene, the main menu and the game scene.
/// </summary>
public enum ScenesList
{
	THE_FIRST,
	MAIN_MENU,
	GAME_SCENE
}
