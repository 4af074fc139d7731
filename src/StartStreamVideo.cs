using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class StartStreamVideo : MonoBehaviour
{
    private IEnumerator playVideo;

    public void StartPlayVideo()
    {
        // A run that is still starting is stopped before the next one starts.
        if (playVideo != null)
        {
            StopCoroutine(playVideo);
        }
        playVideo = FindObjectOfType<StreamVideo>().PlayVideo();
        StartCoroutine(playVideo);
    }
}
