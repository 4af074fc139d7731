/*
 * Runs a round. Start loads the saved crystal count and the balls. StartGame records the ball's
 * starting z and shows the in-game panel. While a round runs, Update extends the road ahead of the
 * ball, and once the ball is dead it stops the round and saves a new high score. ShopEnter and
 * ShopExit toggle the shop's bar and back button and hand over to BallShop.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour
{
    public bool gameStarted;
    public int allCrystals;

    public GameObject messageNote;
    public GameObject tutorialGameObject;
    public GameObject inGamePanel;

    /// <summary>
    /// StartGame and a running Update both read this, so it must be assigned first.
    /// </summary>
    public CharController character;

    private BallShop ballShop;
    private Road road;
    private float startZ;

    void Start()
    {
        ballShop = FindObjectOfType<BallShop>();
        road = FindObjectOfType<Road>();
        GetCrystalScore();
        ballShop.LoadBalls();
    }

    void Update()
    {
        if (!gameStarted)
        {
            return;
        }
        // The road is kept built some parts ahead of the ball.
        while (road.lastPos.z < character.transform.position.z + 10f)
        {
            // For example, a ball at z 4 adds parts until lastPos.z reaches 14.
            road.CreateNewRoadPart();
        }
        if (character.isDead)
        {
            gameStarted = false;
            // The score is the z distance travelled since StartGame, truncated: starting at 0 and
            // dying at 12.7 scores 12.
            int score = (int)(character.transform.position.z - startZ);
            // Only a strictly higher score is saved; a missing key reads as 0.
            if (score > GetHighScore())
            {
                PlayerPrefs.SetInt("HighScore", score);
            }
            Debug.Log("Game over. Score: " + score + ", HighScore: " + GetHighScore());
        }
    }

    public void StartGame()
    {
        startZ = character.transform.position.z;
        gameStarted = true;
        inGamePanel.SetActive(true);
    }

    public void ShopEnter()
    {
        ballShop.inShop = true;
        ballShop.topBar.SetActive(true);
        ballShop.backMenuBtn.SetActive(true);
        ballShop.StartShop();
    }

    public void ShopExit()
    {
        ballShop.inShop = false;
        ballShop.topBar.SetActive(false);
        ballShop.backMenuBtn.SetActive(false);
        ballShop.ActivateBalls();
    }

    public void GetCrystalScore()
    {
        allCrystals = PlayerPrefs.GetInt("CrystalScore");
        ballShop.crystalTextShop.text = allCrystals.ToString();
    }

    public int GetHighScore()
    {
        return PlayerPrefs.GetInt("HighScore");
    }

    public void AnalyticsTracker(string ballName)
    {
        Analytics.CustomEvent("Ball bought: " + ballName);
    }

    public void AnalyticsCustomEvent(string name)
    {
        Analytics.CustomEvent(name);
    }
}
