/*
 * Menu button handlers that load a scene by name or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }

	public void StartGame(string level)
	{
		SceneManager.LoadScene(level);
	}

	public void ExitGame()
	{
		Application.Quit();
	}
}
