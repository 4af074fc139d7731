/*
 * Moves the ball diagonally each frame while a round runs. It collects active crystals within 0.5
 * of its contact point, which adds to the saved count. The ball dies when no active road-layer
 * object lies under it.
 */
using UnityEngine;

/// <summary>
/// Rolls the ball along one diagonal of the road (Road lays parts at +-offset in x and +offset
/// in z); Switch turns it onto the other.
/// </summary>
public class CharController : MonoBehaviour
{
    public Transform rayStart;
    public Transform contactPoint;

    public float speed = 3f;
    public bool isDead;

    private bool movingRight = true;
    private GameManager gameManager;
    private Road road;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        road = FindObjectOfType<Road>();
    }

    void Update()
    {
        if (!gameManager.gameStarted || isDead)
        {
            return;
        }
        // 0.7071 is about 1/sqrt(2), so the diagonal step has length speed * deltaTime. At speed 3
        // and 1/60 s, each axis moves about 0.0354.
        float step = speed * Time.deltaTime * 0.7071f;
        transform.position += new Vector3(movingRight ? step : -step, 0f, step);

        foreach (GameObject part in road.roads)
        {
            // A part with no children carries no crystal.
            if (part.transform.childCount == 0)
            {
                continue;
            }
            GameObject crystal = part.transform.GetChild(0).GetChild(0).gameObject;
            if (crystal.activeSelf && (crystal.transform.position - contactPoint.position).magnitude < 0.5f)
            {
                crystal.SetActive(false);
                gameManager.allCrystals += 1;
                // The count is saved on every pickup.
                PlayerPrefs.SetInt("CrystalScore", gameManager.allCrystals);
            }
        }

        // This tests a capsule from rayStart two units down, with radius 0.6. Any active object on
        // the road layer inside it keeps the ball alive.
        if (!Physics.CheckCapsule(rayStart.position, rayStart.position + Vector3.down * 2f, 0.6f, road.whatIsRoad))
        {
            isDead = true;
        }
    }

    public void Switch()
    {
        movingRight = !movingRight;
    }
}
