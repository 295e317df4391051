/*
 * Handles the menus, pause and end panels through public methods called by UI buttons and game
 * events. Pausing sets Time.timeScale to 0; BackToMenuScene and RestartLevel set it back to 1
 * before loading. Scenes are chosen by build index relative to the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public GameObject MainMenuPannel;
    public GameObject PausePannel;
    public GameObject WinPanel;
    public GameObject LosePanel;
    public GameObject PageGuide1;
    public GameObject PageGuide2;
    Scene currentScene;
    private bool pause;
    private bool gameIsEnd;
    // Start is called before the first frame update
    void Start()
    {
        pause = false;
        gameIsEnd = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameIsEnd)
        {
            // Escape toggles pause only in the scene at build index 2, and only until GameOver or
            // OnWin sets gameIsEnd.
            if (SceneManager.GetActiveScene().buildIndex == 2 && Input.GetKeyDown(KeyCode.Escape))
            {
                if (pause)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }
    }

    public void ApplicationStart()
    {
        // Loads the next scene in build order, e.g. from index 0 to 1.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void ApplicationExit()
    {
        Application.Quit();
    }

    public void PauseGame()
    {
        pause = true;
        // A timeScale of 0 makes Time.deltaTime zero, so frame movement and tool respawn timers
        // stop, while key input is still read.
        Time.timeScale = 0f;
        PausePannel.SetActive(true);
    }

    public void ResumeGame()
    {
        pause = false;
        Time.timeScale = 1f;
        PausePannel.SetActive(false);
    }

    public void BackToMenuScene()
    {
        Time.timeScale = 1f;
        // Goes back two build indexes, e.g. from index 2 to 0.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 2);
    }

    public void RestartLevel()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BackToMenu()
    {
        MainMenuPannel.SetActive(true);
    }

    public void SetVolume()
    {

    }

    public void GameOver()
    {
        // Neither GameOver nor OnWin changes timeScale; they only show a panel and turn off the
        // Escape toggle.
        LosePanel.SetActive(true);
        gameIsEnd = true;
    }

    public void OnWin()
    {
        gameIsEnd = true;
        WinPanel.SetActive(true);
    }

    public void NextPage()
    {
        // The two guide pages are swapped by hiding one and showing the other.
        PageGuide1.SetActive(false);
        PageGuide2.SetActive(true);
    }
    public void PreviousPage()
    {
        PageGuide2.SetActive(false);
        PageGuide1.SetActive(true);
    }
}
