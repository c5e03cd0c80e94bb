/*
 * Keeps itself across scene loads, shows the first splash screen, and loads a scene by name.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour 
{
	public static void LoadGameScene(string levelName)
	{		
		Application.LoadLevel(levelName);
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);	
		UIBinding.activateUIWithController("SplashScreen_1");
	}
}
