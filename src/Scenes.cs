/*
 * Maps each ScenesList value to the scene name held in a public static string; getScene returns an
 * empty string for any value not listed.
 */
using UnityEngine;

public class Scenes : MonoBehaviour {
	
	public static string THE_FIRST = "TheFirstScene";
	public static string MAIN_MENU = "MainMenuScene";
	public static string GAME_SCENE = "GameScene";
	
	public static string getScene(ScenesList type)
	{
		string resultScene = string.Empty;
		
		switch(type)
		{
			case ScenesList.THE_FIRST:
				resultScene = THE_FIRST;
			break;
			case ScenesList.MAIN_MENU:
				resultScene = MAIN_MENU;
			break;
			case ScenesList.GAME_SCENE:
				resultScene = GAME_SCENE;
			break;
		}
		
		return resultScene;
	}
}
