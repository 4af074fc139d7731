/*
 * Captures the current screen as a PNG in the temporary cache folder and logs an analytics event
 * through GameManager. It then opens the native share sheet with that image and a message
 * containing the player's high score.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class NativeShareAndroid : MonoBehaviour
{

    private GameManager gameManager;

    public void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    public void OnShareBtn()
    {
        StartCoroutine(TakeSSAndShare());
    }

    private IEnumerator TakeSSAndShare()
    {
        // ReadPixels must run after rendering finishes; otherwise it copies an incomplete frame.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "screenshot.png");
        // The file name is fixed, so each share overwrites the previous screenshot.
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        Destroy(ss);

        gameManager.AnalyticsCustomEvent("ShareOnSocialMedia");

        new NativeShare().AddFile(filePath)
            .SetSubject("Can your beat up my Score?").SetText("My Highscore is " 
            + gameManager.GetHighScore() + "! Can you beat my Score in #InfinityRunner? https://play.google.com/store/apps/details?id=com.example.runnergame").Share();
    }
}
