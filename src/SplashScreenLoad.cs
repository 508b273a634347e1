/*
 * Draws a full-screen splash texture while the scene named by GameData.gameSceneName loads in the
 * background.
 */
using UnityEngine;

public class SplashScreenLoad : MonoBehaviour
{
	public Texture2D      splashScreen;
	
	void Start () {
		AsyncOperation op = Application.LoadLevelAsync(GameData.gameSceneName);
	}

	void Update () { }

	void OnGUI() {
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), splashScreen);
	}
}
