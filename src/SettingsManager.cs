/*
 * Drives the settings menu. On Start it reads the saved graphics level and sound flag from
 * PlayerPrefs and replays the matching button handler, so the same code applies a setting and
 * greys out the button of the active choice. Other handlers open external pages with an analytics
 * event, start Google Play sign-in and show its status, toggle the restore-code panel, and forward
 * to SmartwatchManager for the pro-version dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using GooglePlayGames;

public class SettingsManager : MonoBehaviour
{
    [Header("GrahpicsBtn")]
    public Button lowGraphicBtn;
    public Button mediumGraphicBtn;
    public Button highGraphicBtn;

    [Header("Sound")]
    public Button soundOnBtn;
    public Button soundOffBtn;

    public GameObject audioManager;

    [Header("GooglePlayLogin")]
    public Button googlePlayLoginBtn;
    public Text googlePlayConnectedText;
    public Color connectedColor, disconnectedColor;

    [Header("Other Settings")]
    public Button fpsDisplayBtn;

    [Header("RestoreBalls")]
    public GameObject RestoreBallsInput;


    void Start()
    {
        CheckGraphicsBtn();
        CheckSoundBtn();
    }

    private void CheckSoundBtn()
    {
        // Sound 1 means muted; a missing key reads as 0, so sound is on by default.
        int sound = PlayerPrefs.GetInt("Sound");

        if (sound == 1)
        {
            OnSoundOffBtn();
        }
        else
        {
            OnSoundOnBtn();
        }
    }
    
    private void CheckGraphicsBtn()
    {
        // GetInt returns 0 for a missing key, so a first launch applies the low level. Stored
        // values other than 0 to 2 leave the buttons as set in the scene.
        int quality = PlayerPrefs.GetInt("GraphicSetting");

        if (quality == 0)
        {
            OnLowGraphicBtn();
        }
        else if (quality == 1)
        {
            OnMediumGraphicBtn();
        }
        else if (quality == 2)
        {
            OnHighGraphicBtn();
        }
    }


    public void OnLowGraphicBtn()
    {
        // The second argument makes expensive changes, such as anti-aliasing, apply immediately.
        QualitySettings.SetQualityLevel(0, true);

        lowGraphicBtn.interactable = false;

        // Reads the level back so the value saved is the one Unity actually applied.
        int quality = QualitySettings.GetQualityLevel();

        mediumGraphicBtn.interactable = true;
        highGraphicBtn.interactable = true;

        PlayerPrefs.SetInt("GraphicSetting", quality);

        Analytics.CustomEvent("Quality: Low");
    }

    public void OnMediumGraphicBtn()
    {
        QualitySettings.SetQualityLevel(1, true);

        mediumGraphicBtn.interactable = false;

        int quality = QualitySettings.GetQualityLevel();

        lowGraphicBtn.interactable = true;
        highGraphicBtn.interactable = true;

        PlayerPrefs.SetInt("GraphicSetting", quality);

        Analytics.CustomEvent("Quality: Medium");
    }

    public void OnHighGraphicBtn()
    {
        QualitySettings.SetQualityLevel(2, true);

        highGraphicBtn.interactable = false;

        int quality = QualitySettings.GetQualityLevel();

        lowGraphicBtn.interactable = true;
        mediumGraphicBtn.interactable = true;

        PlayerPrefs.SetInt("GraphicSetting", quality);

        Analytics.CustomEvent("Quality: High");

    }

    public void OnSoundOnBtn()
    {
        soundOnBtn.interactable = false;
        soundOffBtn.interactable = true;

        audioManager.SetActive(true);

        // Deleting the key rather than writing 0 keeps CheckSoundBtn's default-on reading.
        PlayerPrefs.DeleteKey("Sound");

    }

    public void OnSoundOffBtn()
    {
        soundOffBtn.interactable = false;
        soundOnBtn.interactable = true;

        // Sound is muted by deactivating the whole audio manager object rather than by changing
        // volume.
        audioManager.SetActive(false);

        PlayerPrefs.SetInt("Sound", 1);

    }

    /// <summary>
    /// Each link button opens an external page and records a named analytics event.
    /// </summary>
    public void YouTubeLinkBtn()
    {
        Application.OpenURL("https://www.youtube.com/channel/example-channel");
        Analytics.CustomEvent("YouTubeLinkBtn Press");
    }

    public void TwitterLinkBtn()
    {
        Application.OpenURL("https://twitter.com/example_runner");
        Analytics.CustomEvent("TwitterLinkBtn Press");
    }

    public void PatreonLinkBtn()
    {
        Application.OpenURL("https://www.patreon.com/examplestudio");
        Analytics.CustomEvent("PatreonLinkBtn Press");
    }

    public void WebsiteLinkBtn()
    {
        Application.OpenURL("https://studio.example/runner");
        Analytics.CustomEvent("WebsiteLinkBtn Press");
    }



    public void OnGooglePlayLoginBtn()
    {
        // Starts sign-in through GooglePlayService; the status text is updated only by
        // CheckGoogleLogin.
        GooglePlayService.Initialize();
    }

    public void CheckGoogleLogin()
    {
        // Shows the Play Games sign-in state at the moment of the call by colouring the button and
        // setting the label.
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            googlePlayLoginBtn.image.color = connectedColor;
            googlePlayConnectedText.text = "connected";
        }
        else
        {
            googlePlayLoginBtn.image.color = disconnectedColor;
            googlePlayConnectedText.text = "disconnected";
        }
    }


    public void onRestoreBallsBtn()
    {
        RestoreBallsInput.SetActive(true);
    }

    public void onExitRestoreBallsBtn()
    {
        RestoreBallsInput.SetActive(false);
    }

    public void onProVersionClick()
    {
        FindObjectOfType<SmartwatchManager>().openProVersionDialog();
    }
}
