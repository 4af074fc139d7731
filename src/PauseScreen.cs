/*
 * Freezes game time and shows the pause panel when Escape is pressed or the app loses focus, but
 * only once a run has started. The continue button restores normal speed and hides the panel.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour
{
    public GameObject pauseScreen;
    private GameManager gameManager;

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && gameManager.gameStarted)
        {
            Time.timeScale = 0;
            pauseScreen.SetActive(true);
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if(hasFocus)
        {
            return;
        }

        if(gameManager.gameStarted)
        {
            Time.timeScale = 0;
            pauseScreen.SetActive(true);
        }
    }

    public void onContinueGameBtn()
    {
        Time.timeScale = 1;
        pauseScreen.SetActive(false);
    }

}
