using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-loading handlers for menu buttons; scene names must match the build's scenes.
/// </summary>
public class Menu : MonoBehaviour
{
    public void StartGame() {  //This function starts the game if the first screen's Start Button is pressed.
        SceneManager.LoadScene("Main");
    }

    public void Credits() {
        SceneManager.LoadScene("Credits");
    }

    public void MainMenu() {
        SceneManager.LoadScene("GameStart");
    }

    void Update() 
    {
        // GetButton fires every frame while held, so Quit may be called repeatedly.
        if (Input.GetButton("Quit")){
            Quit();
        }
        
    }

    public void Quit() { 
        Application.Quit();
    }
}
