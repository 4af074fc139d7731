/*
 * Persists where the ball row and the shop's item strip sit across sessions. Start restores the
 * ball parent's world position and the item holder's local x from PlayerPrefs, which read 0 when
 * never saved; Save, called by BallShop on shop exit, writes them back.
 */
using UnityEngine;

public class SaveBall : MonoBehaviour
{

    public GameObject allBallParentsObject;
    public GameObject cameraObject;
    public RectTransform itemholder;
    void Start()
    {
        Vector3 position = new Vector3(PlayerPrefs.GetFloat("ballX"), PlayerPrefs.GetFloat("ballY"), PlayerPrefs.GetFloat("ballZ"));

        allBallParentsObject.transform.position = position;

        Vector2 itemholderPosition = new Vector2(PlayerPrefs.GetFloat("itemholderX"), 0);
        itemholder.localPosition = itemholderPosition;
    }

    public void Save()
    {
        PlayerPrefs.SetFloat("ballX", allBallParentsObject.transform.position.x);
        PlayerPrefs.SetFloat("ballY", allBallParentsObject.transform.position.y);
        PlayerPrefs.SetFloat("ballZ", allBallParentsObject.transform.position.z);

        PlayerPrefs.SetFloat("itemholderX", itemholder.localPosition.x);
    }

}
