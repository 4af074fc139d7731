/*
 * Starts fade animations from UI buttons and loads the scene whose build index is in levelToLoad
 * when OnFadeComplete runs. The scene change happens only there, never in the trigger methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{
    public Animator animator;

    public int levelToLoad;

    public void OnSceneChangeBtn()
    {
        animator.SetTrigger("FadeOut");
    }

    public void OnSceneChangeChestBtn()
    {
        SmartwatchManager swm = FindObjectOfType<SmartwatchManager>();

        // Fades only when paidVersion and isSmartwatch agree, both true or both false; otherwise
        // the press does nothing.
        if(swm.paidVersion)
        {
            if (swm.isSmartwatch)
            {
                animator.SetTrigger("FadeOut");
            }
        }
        else
        {
            if (!swm.isSmartwatch)
            {
                animator.SetTrigger("FadeOut");
            }
        }

    }

    public void OnInGameChangeBtn()
    {
        animator.SetTrigger("FadeOutIngame");
    }



    public void onDark()
    {
        FindObjectOfType<InstantiateItems>().resetPositions();
    }

    public void ChangeLevelToLoad(int level)
    {
        levelToLoad = level;
    }

    public void OnFadeComplete()
    {
        SceneManager.LoadScene(levelToLoad);
    }


}
