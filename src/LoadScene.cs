/*
 * Loads the next scene in the background: build index 3 when SmartwatchManager reports a watch,
 * otherwise index 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    AsyncOperation async;

    public void Start()
    {
        StartCoroutine(LoadScreen());
    }


    IEnumerator LoadScreen()
    {
        if(FindObjectOfType<SmartwatchManager>().isSmartwatch)
        {
            async = SceneManager.LoadSceneAsync(3);
        }
        else
        {
            async = SceneManager.LoadSceneAsync(1);
        }
        

        // With activation held, Unity stops progress at 0.9, and the loop then lets the scene
        // switch in once loading reaches that point.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            if (async.progress == 0.9f)
                async.allowSceneActivation = true;

            yield return null;
        }
    }
}
