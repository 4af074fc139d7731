/*
 * Holds the smartwatch and paid-version flags that BallShop reads to lock balls with ID 7 or
 * above, and shows or hides the pro-version dialog. Start only makes a static JNI call through
 * Util.StaticCall and logs the returned string.
 */
using UnityEngine;
using BellaLio.Jni;

public class SmartwatchManager : MonoBehaviour
{
    public bool isSmartwatch;
    public GameObject proVersionDialog;
    public bool paidVersion;

    // Start is called before the first frame update
    void Start()
    {
        string hw = Util.StaticCall<string>("HelloWorld", "www.google.com", "Invalid Response From JNI",
            "infinityrunner.sample.com.infinityrunnersmartwatchplugin");
        Debug.Log("--------------------------------------------------------------------");
        Debug.Log(hw + ": Wear Message333333");
        Debug.Log("--------------------------------------------------------------------");
    }

    public void openProVersionDialog()
    {
        proVersionDialog.SetActive(true);
    }

    public void DisableProVersionDialog()
    {
        proVersionDialog.SetActive(false);
    }
}
