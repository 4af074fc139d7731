using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class StartStreamVideo : MonoBehaviour
{
    public void StartPlayVideo()
    {
        // This StopCoroutine is given a new enumerator, so it does not stop a run that is already
        // playing.
        StopCoroutine(FindObjectOfType<StreamVideo>().PlayVideo());
        StartCoroutine(FindObjectOfType<StreamVideo>().PlayVideo());
    }
}
