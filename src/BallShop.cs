/*
 * Runs a swipeable ball shop and keeps the chosen ball wired into play. LoadBalls restores the
 * last selected ball from PlayerPrefs, shows only that ball and gives it physics, control and the
 * follow cameras. StartShop does the reverse: it shows every ball for browsing and labels each buy
 * button. While inShop, Update turns swipes or arrow presses into a one-step slide of the UI strip
 * and the ball row, locked for one second. Leaving through Escape, the back button or Select
 * succeeds only for an owned ball, which is then wired in, persisted and saved through SaveBall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallShop : MonoBehaviour
{
    [Header("BallList")]
    public List<Balls> ballList = new List<Balls>();

    public GameObject itemholder;

    public GameObject ArrowLeft;
    public GameObject ArrowRight;

    private bool allowSwipeLeft;
    private bool allowSwipeRight;

    /// <summary>
    /// 1-based shop position: ballList[currentBall - 1] and the child at currentBall - 1 under
    /// allBallsParent are treated as the same ball, so the list order and the child order must
    /// match.
    /// </summary>
    public int currentBall = 1;

    public bool inShop;
    public bool exitWithUnBoughtBall;

    public Text currentballText;
    public Text vectoreMoveText;

    /// <summary>
    /// Target local position of the item holder; each step to a neighbour shifts its x by 1000, and
    /// its x is persisted so the strip reopens where it was left.
    /// </summary>
    private Vector2 desiredPosition;
    private RectTransform itemHolderRect;

    private bool moveItem;
    /// <summary>
    /// Per-step offsets, together with ballvectorMove; ResetSwipe zeroes both after every swipe
    /// attempt, so each step adds exactly 1000 UI units or 75.6 ball-row units rather than a
    /// growing amount.
    /// </summary>
    private int vectorMove;

    /// <summary>
    /// Target local position of allBallsParent; it moves 75.6 per step in the same direction as
    /// desiredPosition.
    /// </summary>
    private Vector3 nextPoint;
    private float ballvectorMove;

    private GameManager gameManager;
    private FollowCam ballfollowCam;
    private FollowCam1 lightfollowCam;
    private CharController character;
    private SaveBall saveBall;

    [Header("BallPrefabs")]
    public GameObject allBallsParent;

    /// <summary>
    /// Cleared for one second by WaitOneSecond so a slide finishes before the next swipe is read.
    /// </summary>
    private bool allowSwipe = true;
    private int lastBall = 1;

    private int unlockAllBalls;

    [Header("ShopUI")]
    //Shop
    public Text crystalTextShop;
    public GameObject topBar;
    public GameObject backMenuBtn;

    public AudioSource swishAudio;

    /// <summary>
    /// Makes the cube scramble once each time ball 8 becomes current, not on every frame it stays
    /// current.
    /// </summary>
    private bool scramble = true;

    public Swipe swipeControls;
    public void LoadBalls()
    {
        // Starts true so exit is refused until CheckBallBought confirms an owned ball.
        exitWithUnBoughtBall = true;
        itemHolderRect = itemholder.GetComponent<RectTransform>();
        lightfollowCam = FindObjectOfType<FollowCam1>();
        saveBall = FindObjectOfType<SaveBall>();
        swipeControls = FindObjectOfType<Swipe>();
        ballfollowCam = FindObjectOfType<FollowCam>();
        gameManager = FindObjectOfType<GameManager>();
        // GetInt returns 0 when the key was never written, and 0 is not a valid 1-based ball, so a
        // first run falls back to ball 1.
        lastBall = PlayerPrefs.GetInt("LastBall");
        if(lastBall == 0)
        {
            lastBall = 1;
        }        
        currentBall = lastBall;
        // Outside the shop only the current ball stays active.
        for (int i = 0; i < allBallsParent.transform.childCount; i++)
        {
            allBallsParent.transform.GetChild(i).gameObject.SetActive(false);
        }
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.SetActive(true);
        character = FindObjectOfType<CharController>();
        AllComponentsToBall();
        // Restores the strip and ball-row targets so a later slide continues from the saved
        // offset.
        desiredPosition.x = PlayerPrefs.GetFloat("desiredPositionX");
        nextPoint.x = PlayerPrefs.GetFloat("nextPointX");
        // The first ball in the list is marked owned on every load, so there is always a
        // selectable ball.
        PlayerPrefs.SetInt(ballList[0].ballID.ToString(), 1);
        if (ballList[currentBall - 1].ballName == "IceBlock")
        {
            FindObjectOfType<ParticleManagerIceBlock>().ActivateParticles();
        }
    }
    public void StartShop()
    {
        exitWithUnBoughtBall = true;
        itemHolderRect = itemholder.GetComponent<RectTransform>();
        lightfollowCam = FindObjectOfType<FollowCam1>();
        saveBall = FindObjectOfType<SaveBall>();
        swipeControls = FindObjectOfType<Swipe>();
        ballfollowCam = FindObjectOfType<FollowCam>();
        gameManager = FindObjectOfType<GameManager>();
        character = FindObjectOfType<CharController>();
        lastBall = PlayerPrefs.GetInt("LastBall");
        if (lastBall == 0)
        {
            lastBall = 1;
        }        
        currentBall = lastBall;
        // Takes gravity and control away from the current ball before every ball is shown for
        // browsing.
        AllComponentsAwayBall();
        for (int j = 0; j < allBallsParent.transform.childCount; j++)
        {
            allBallsParent.transform.GetChild(j).gameObject.SetActive(true);
        }
        // ID 8 and ID 6 get text instead of a price; on a smartwatch every ID of 7 or more is
        // relabelled again and priced at 1000000, so ID 8 ends up as Only Pro there.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].ballID == 8)
            {
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().text = "Only in Chests";
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().fontSize = 65;
            }
            else if (ballList[i].ballID == 6)
            {
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().text = "Only in Reward";
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().fontSize = 65;
            }
            else
            {
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().text = ballList[i].ballPrice.ToString();
            }

            if (ballList[i].ballID >= 7 && FindObjectOfType<SmartwatchManager>().isSmartwatch)
            {
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().text = "Only Pro";
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().fontSize = 65;
                ballList[i].ballPrice = 1000000;
            }
        }
        // Runs last so owned balls show Select over whatever label was set above.
        CheckAllBuyButtons();
        ballList[currentBall - 1].ballPrefab.gameObject.GetComponent<Rigidbody>().useGravity = false;

        FindObjectOfType<ParticleManagerIceBlock>().DeactivateParticles();
    }

    private void Update()
    {
        // SwipeRight (finger moving right) reveals the ball to the left, so it maps to
        // CheckForSwipeLeft, and the reverse for SwipeLeft. Swipes count only in the shop.
        if (swipeControls.SwipeRight && allowSwipe && inShop)
        {
            CheckForSwipeLeft();
        }
        if (swipeControls.SwipeLeft && allowSwipe && inShop)
        {
            CheckForSwipeRight();
        }

        if (moveItem)
        {
            // The strip moves 1000 units per second, while the ball row moves 10 units per frame,
            // not scaled by deltaTime.
            itemHolderRect.localPosition = Vector2.MoveTowards(itemHolderRect.localPosition, desiredPosition, 1000f * Time.deltaTime);
            allBallsParent.transform.localPosition = Vector3.MoveTowards(allBallsParent.transform.localPosition, nextPoint, 10f);
        }

        // MoveTowards lands exactly on the target, so the equality test ends the slide.
        if (itemHolderRect.localPosition.x == desiredPosition.x)
        {
            moveItem = false;
        }

        currentballText.text = currentBall.ToString();
        vectoreMoveText.text = vectorMove.ToString();

        // Escape behaves like BackMenuBtn: the shop closes and positions are saved only if the
        // current ball is owned.
        if (Input.GetKeyDown(KeyCode.Escape) && inShop)
        {
            CheckBallBought();
            if (!exitWithUnBoughtBall)
            {
                ArrowLeft.GetComponent<Button>().interactable = true;
                ArrowRight.GetComponent<Button>().interactable = true;
                gameManager.ShopExit();
                saveBall.Save();
            }
        }

        if (currentBall == 8)
        {
            if (scramble == true)
            {
                FindObjectOfType<CubeController>().speed = 10;
                FindObjectOfType<CubeController>().onButtonClick("scramble");
                scramble = false;
            }
        }
        else
        {
            scramble = true;
        }

        // Runs every frame to re-enable the swipe directions that ResetSwipe cleared, based on the
        // current position.
        CheckArrowActivity();

    }

    /// <summary>
    /// Steps one ball toward the start of the list. Example: from ball 3 with desiredPosition.x at
    /// -2000 and nextPoint.x at -151.2, it moves to ball 2 with targets -1000 and -75.6.
    /// </summary>
    private void CheckForSwipeLeft()
    {
        if (allowSwipeLeft)
        {
            swishAudio.Play();
            currentBall -= 1;
            vectorMove += 1000;
            desiredPosition += new Vector2(vectorMove, 0f);
            ballvectorMove += 75.6f;
            nextPoint += new Vector3(ballvectorMove, 0f, 0f);
            MoveItem();
            StartCoroutine(WaitOneSecond());
        }
        // Runs even when the step was refused, clearing both direction flags until the next
        // CheckArrowActivity.
        ResetSwipe();
    }

    /// <summary>
    /// Mirror of CheckForSwipeLeft: one ball toward the end of the list, shifting the two targets
    /// by -1000 and -75.6.
    /// </summary>
    private void CheckForSwipeRight()
    {
        if (allowSwipeRight)
        {
            swishAudio.Play();
            currentBall += 1;
            vectorMove -= 1000;
            desiredPosition += new Vector2(vectorMove, 0f);
            ballvectorMove -= 75.6f;
            nextPoint += new Vector3(ballvectorMove, 0f, 0f);
            MoveItem();
            StartCoroutine(WaitOneSecond());
        }
        ResetSwipe();
    }


    /// <summary>
    /// Blocks the arrows, every buy button and swipes for one second while a slide runs, then
    /// enables them all again, whatever their state was before.
    /// </summary>
    IEnumerator WaitOneSecond()
    {
        ArrowLeft.GetComponent<Button>().interactable = false;
        ArrowRight.GetComponent<Button>().interactable = false;
        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].ballBuyButton.GetComponent<Button>().interactable = false;
        }
        allowSwipe = false;
        yield return new WaitForSeconds(1);
        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].ballBuyButton.GetComponent<Button>().interactable = true;
        }
        ArrowLeft.GetComponent<Button>().interactable = true;
        ArrowRight.GetComponent<Button>().interactable = true;
        allowSwipe = true;
    }
    private void MoveItem()
    {
        moveItem = true;
    }
    /// <summary>
    /// Left is allowed everywhere except ball 1, and right everywhere except the last ball
    /// (ballList.Count); with currentBall at 0 the left state is left as it was.
    /// </summary>
    private void CheckArrowActivity()
    {
        if (currentBall != 1 && currentBall != 0)
        {
            ArrowLeft.SetActive(true);
            allowSwipeLeft = true;
        }
        if (currentBall == 1)
        {
            ArrowLeft.SetActive(false);
            allowSwipeLeft = false;
        }

        int ballCount = ballList.Count;

        if (currentBall != ballCount)
        {
            ArrowRight.SetActive(true);
            allowSwipeRight = true;
        }
        if (currentBall == ballCount)
        {
            ArrowRight.SetActive(false);
            allowSwipeRight = false;
        }
    }

    private void ResetSwipe()
    {
        allowSwipeLeft = false;
        allowSwipeRight = false;
        vectorMove = 0;
        ballvectorMove = 0f;
    }

    /// <summary>
    /// A ball is owned when the PlayerPrefs int stored under its ID's string is 1; owned balls get
    /// the Select label and their crystal icon hidden. The crystal total is written and reloaded on
    /// each pass of the loop.
    /// </summary>
    private void CheckAllBuyButtons()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            string ballID = ballList[i].ballID.ToString();
            int buyCheck = PlayerPrefs.GetInt(ballID);

            if (buyCheck == 1)
            {
                ballList[i].ballBuyButton.transform.GetChild(0).GetComponent<Text>().text = "Select";
                ballList[i].ballBuyButton.transform.GetChild(0).Find("CrystalImage").gameObject.SetActive(false);
            }
            PlayerPrefs.SetInt("CrystalScore", gameManager.allCrystals);
            gameManager.GetCrystalScore();
        }
    }

    /// <summary>
    /// Buys the current ball when the crystal total covers its price and it is not yet owned. On a
    /// smartwatch without the paid version, IDs of 7 or more also open the pro dialog; the purchase
    /// check still runs after it, against the price StartShop set.
    /// </summary>
    public void buyBallBtn()
    {
        string ballID = ballList[currentBall - 1].ballID.ToString();
        int buyCheck = PlayerPrefs.GetInt(ballID);

        if (FindObjectOfType<SmartwatchManager>().isSmartwatch && FindObjectOfType<SmartwatchManager>().paidVersion == false && ballList[currentBall - 1].ballID >= 7)
        {
            FindObjectOfType<SmartwatchManager>().openProVersionDialog();
        }

        if (gameManager.allCrystals >= ballList[currentBall - 1].ballPrice && buyCheck == 0)
        {
            gameManager.allCrystals -= ballList[currentBall - 1].ballPrice;
            gameManager.AnalyticsTracker(ballList[currentBall - 1].ballName);

            if (ballList[currentBall - 1].ballName == "FireBall")
            {
                //MarkAchievement
                GooglePlayService.AddAchievement50Crystals();
            }
            if (ballList[currentBall - 1].ballName == "IceBlock")
            {
                FindObjectOfType<ParticleManagerIceBlock>().ActivateParticles();
            }

            GooglePlayService.AddAchievement_unlock_all(20);

            // Marks ownership; CheckAllBuyButtons below turns the label into Select and stores the
            // reduced crystal total.
            PlayerPrefs.SetInt(ballList[currentBall - 1].ballID.ToString(), 1);
        }

        CheckAllBuyButtons();

    }

    /// <summary>
    /// Select exits the shop only for an owned ball, but the arrows are re-enabled in every case.
    /// </summary>
    public void selectBallBtn()
    {
        ArrowLeft.GetComponent<Button>().interactable = true;
        ArrowRight.GetComponent<Button>().interactable = true;
        string ballID = ballList[currentBall - 1].ballID.ToString();
        int buyCheck = PlayerPrefs.GetInt(ballID);

        if (buyCheck == 1 && inShop)
        {
            CheckBallBought();
            if (!exitWithUnBoughtBall)
            {
                gameManager.ShopExit();
                saveBall.Save();
            }
        }
    }
    public void BackMenuBtn()
    {
        if (inShop)
        {
            CheckBallBought();
            if (!exitWithUnBoughtBall)
            {
                ArrowLeft.GetComponent<Button>().interactable = true;
                ArrowRight.GetComponent<Button>().interactable = true;
                gameManager.ShopExit();
                saveBall.Save();
            }
        }
    }

    /// <summary>
    /// Decides whether the shop may close. For an owned ball it wires the ball into play and
    /// persists LastBall and both x targets, which LoadBalls reads back; otherwise it keeps the
    /// shop open and shows a message in the first child of gameManager.messageNote.
    /// </summary>
    public void CheckBallBought()
    {
        string ballID = ballList[currentBall - 1].ballID.ToString();
        int buyCheck = PlayerPrefs.GetInt(ballID);
        if (buyCheck == 1)
        {
            AllComponentsToBall();
            exitWithUnBoughtBall = false;
            PlayerPrefs.SetInt("LastBall", currentBall);
            PlayerPrefs.SetFloat("desiredPositionX", desiredPosition.x);
            PlayerPrefs.SetFloat("nextPointX", nextPoint.x);
        }
        if (buyCheck == 0)
        {
            exitWithUnBoughtBall = true;
            Transform shopMessageText = gameManager.messageNote.transform.GetChild(0);
            shopMessageText.GetComponent<Text>().text = "Please choose a purchased Ball";
            gameManager.messageNote.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gives the current ball gravity, its CharController and both follow cameras. Its first child
    /// is taken as the ray start and its second as the contact point, both assigned on the
    /// CharController found by LoadBalls or StartShop, while gameManager.character gets the current
    /// ball's own controller.
    /// </summary>
    public void AllComponentsToBall()
    {
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.GetComponent<Rigidbody>().useGravity = true;
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.GetComponent<CharController>().enabled = true;
        ballfollowCam.target = allBallsParent.transform.GetChild(currentBall - 1).transform;
        lightfollowCam.target = allBallsParent.transform.GetChild(currentBall - 1).transform;
        Transform parent = allBallsParent.transform.GetChild(currentBall - 1);
        Transform rayStartTransform = parent.GetChild(0).transform;
        character.rayStart = rayStartTransform;
        Transform contactPointTransform = parent.GetChild(1).transform;
        character.contactPoint = contactPointTransform;
        gameManager.character = allBallsParent.transform.GetChild(currentBall - 1).gameObject.GetComponent<CharController>();
    }

    /// <summary>
    /// Undoes the first two steps of AllComponentsToBall, so the browsed ball does not fall or
    /// respond to input.
    /// </summary>
    public void AllComponentsAwayBall()
    {
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.GetComponent<Rigidbody>().useGravity = false;
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.GetComponent<CharController>().enabled = false;
    }

    /// <summary>
    /// Same visibility rule as LoadBalls: only the current ball stays active.
    /// </summary>
    public void ActivateBalls()
    {
        for (int i = 0; i < allBallsParent.transform.childCount; i++)
        {
            allBallsParent.transform.GetChild(i).gameObject.SetActive(false);
        }
        allBallsParent.transform.GetChild(currentBall - 1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Arrow buttons take the same path as swipes, including the one-second lock.
    /// </summary>
    public void LeftArrowButton()
    {
        CheckForSwipeLeft();
    }
    public void RightArrowButton()
    {
        CheckForSwipeRight();
    }
}
