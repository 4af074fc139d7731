/*
 * Unlocks shop balls from typed codes. The input is upper-cased and matched against a fixed table
 * that maps each code to a ball ID from 2 to 8. The unlock is stored as a PlayerPrefs key equal to
 * that ID with value 1. A feedback text then turns green and names the ball, or turns red for an
 * unknown code.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreBalls : MonoBehaviour
{

    public GameObject UnlockedText;

    private Color red = new Color(1, 0, 0);
    private Color green = new Color(0, 1, 76 / 255f);

    public void CheckCode(string code)
    {
        code = code.ToUpper();
        switch (code)
        {
            case "W0832CNGIU":
                UnlockBall("2");
                break;
            case "TOMYBOFUBB":
                UnlockBall("3");
                break;
            case "HOPIWP682P":
                UnlockBall("4");
                break;
            case "EE268S7KYR":
                UnlockBall("5");
                break;
            case "XX5YAXTKBT":
                UnlockBall("6");
                break;
            case "75TDPSRSSL":
                UnlockBall("7");
                break;
            case "HTEZPPL8YE":
                UnlockBall("8");
                break;

            default:
                UnlockText(false, "null");
                break;
        }
    }


    private void UnlockBall(string id)
    {
        PlayerPrefs.SetInt(id, 1);
        UnlockText(true, id);
    }


    private void UnlockText(bool state, string id)
    {
        if(!state)
        {
            UnlockedText.GetComponent<Text>().text = "Code is not valid";
            UnlockedText.GetComponent<Text>().color = red;
            return;
        }

        // IDs start at 1 while the list starts at 0, so ID "3" shows the name at ballList[2]; this
        // relies on BallShop's list order matching the IDs.
        UnlockedText.GetComponent<Text>().text = "You Unlocked " + FindObjectOfType<BallShop>().ballList[int.Parse(id) - 1].ballName;
        UnlockedText.GetComponent<Text>().color = green;
    }

}
