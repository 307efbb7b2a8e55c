/*
 * Runs the bicycle level's state from the tags of triggers the rider passes. Ground markers
 * restore control, fall zones hand the bike to physics and start a 7 second fail timer, jump zones
 * arm the jump button, and side zones end the run after 2 seconds. It also turns UI steering flags
 * into sideways forces each physics step and counts score over time. Once the run has failed, it
 * settles high score and cash a single time. The static isFalling, setLose and gameFailed are
 * shared across scripts and scene reloads, so Start resets them.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.UI;

public class ChecKGrounded : MonoBehaviour
{

    public AudioSource backgroundMusic;
    public Animator jumpAnim;
    public AudioClip failSound;
    public static bool isFalling;
    bool jumpPressed;
    float timer;
    public static bool setLose;
    static bool gameFailed;


    public Text playerScore;
    public GameObject highScoreText;
    public Text prevHighScore;
    public GameObject highScoreObject;
    public Text finalePlayerScore;
    float score;
    bool calcScores;
    bool jumpOnPath;
    public GameObject anim;

    #region DelayVariables
    bool delayJumpInPath;
    bool delayJumpInAir;
    #endregion

    #region InCycleCallVariables
    public Rigidbody cycleRB;
    bool turnLeft;
    bool turnRight;
    #endregion

    public GameObject jumpButton;
    public GameObject stuntButton;

    void Awake()
    {
        Time.timeScale = 1;
    }
    // Use this for initialization
    void Start()
    {
        isFalling = false;
        delayJumpInPath = false;
        delayJumpInAir = false;
        jumpOnPath = false;
        gameFailed = false;
        timer = 0;
        jumpPressed = false;
        setLose = false;
        jumpButton.SetActive(false);
        stuntButton.SetActive(false);
        playerScore.text = string.Empty;
        calcScores = true;
    }

    void FixedUpdate()
    {

        // Both flags set, or neither, gives no force. The push is 80 units per second squared
        // along the rider's own right axis, applied in FixedUpdate to stay in step with physics.
        if (turnLeft && !turnRight)
        {
            cycleRB.AddForce(-transform.right * 80, ForceMode.Acceleration);
        }
        if (turnRight && !turnLeft)
        {
            cycleRB.AddForce(transform.right * 80, ForceMode.Acceleration);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isFalling && !gameFailed)
        {
            // The timer grows only while falling and is zeroed when an "obsorver" trigger is
            // reached. At 60 fps it passes 7 after about 420 frames, and the next frame reports
            // the failure once.
            if (timer <= 7)
            {
                timer += Time.deltaTime;
                Debug.Log("timer : " + timer);
            }
            else if (timer >= 7)
            {
                gameFailed = true;
                Debug.Log("Gamefailed");
                FindObjectOfType<GamePlayHandler>().GameFail();

            }
        }



        if (!gameFailed)
        {
            // Score grows 1.5 per second of scaled time, so 10 seconds give 15, and the 0.3
            // slow-down from a "pause" trigger slows it too.
            score += Time.deltaTime * 1.5f;
            playerScore.text = Mathf.Round(score).ToString();
        }
        else if (gameFailed && calcScores)
        {
            // calcScores makes this a one-time settlement. A missing stored best reads as 0, and
            // the rounded score is added to saved cash whether or not it is a new best.
            float highScore = PlayerPrefs.GetInt("playerScore");
            if (highScore < Mathf.Round(score))
            {
                highScoreText.SetActive(true);
                highScoreObject.SetActive(false);
                Debug.Log("HighScore +++");
                PlayerPrefs.SetInt("playerScore", (int)Mathf.Round(score));
                playerScore.text = " ";
                finalePlayerScore.text = Mathf.Round(score).ToString();

                backgroundMusic.Stop();
                backgroundMusic.loop = false;
                backgroundMusic.clip = failSound;
                backgroundMusic.Play();

                int UserCash = PlayerPrefs.GetInt("userCash");
                UserCash += (int)Mathf.Round(score);
                PlayerPrefs.SetInt("userCash", UserCash);

            }
            else
            {
                finalePlayerScore.text = Mathf.Round(score).ToString();
                prevHighScore.text = PlayerPrefs.GetInt("playerScore").ToString();
                backgroundMusic.Stop();
                backgroundMusic.loop = false;
                backgroundMusic.clip = failSound;
                backgroundMusic.Play();
                int UserCash = PlayerPrefs.GetInt("userCash");
                UserCash += (int)Mathf.Round(score);
                PlayerPrefs.SetInt("userCash", UserCash);
            }
            calcScores = false;
        }


    }
    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.tag == ("pause"))
        {
            // Slows the game to 0.3 speed; a "fall" trigger restores it to 1.
            Time.timeScale = .3f;
        }

        if (trigger.transform.tag == ("obsorver"))
        {
            jumpOnPath = false;
            timer = 0;
            // Landing hands control back: the grounded flag that CameraMovement reads, the bike
            // and pedal scripts and the fall state are all restored, and the timer restarts from
            // 0.
            controlHub.isGrounded = true;
            FindObjectOfType<bicycle_code>().enabled = true;
            FindObjectOfType<pedalControls>().enabled = true;
            isFalling = false;
            jumpPressed = false;
            stuntButton.SetActive(false);
        }

        if (trigger.transform.tag == ("fall"))
        {
            jumpOnPath = false;
            isFalling = true;
            Time.timeScale = 1;

            jumpAnim.enabled = false;
            FindObjectOfType<bicycle_code>().enabled = false;
            FindObjectOfType<pedalControls>().enabled = false;

            // A jump taken on the ramp gets a forward push before the quarter-second-delayed pull
            // down. Without one, setLose is raised and GameEnd reacts to it.
            if (jumpPressed)
            {
                cycleRB.AddForce(Vector3.right * 150, ForceMode.Acceleration);
                Invoke("PullDownForce", 0.25f);

            }
            else
            {
                Invoke("PullDownForce", 0.25f);
                setLose = true;
            }

        }
        if (trigger.transform.tag == ("jump"))
        {
            jumpOnPath = true;

            jumpButton.SetActive(true);
        }

        if (trigger.transform.tag == ("sides"))
        {
            Debug.Log("sides");
            // Side hits end the run after 2 seconds; nothing here cancels the call.
            Invoke("GameFailed", 2);
        }

    }


    void GameFailed()
    {
        gameFailed = true;
        FindObjectOfType<GamePlayHandler>().GameFail();
    }

    public void PullDownForce()
    {
        cycleRB.AddForce(-Vector3.up * 100, ForceMode.Acceleration);
    }

    void DelayJumpInPath()
    {
        delayJumpInPath = false;
    }

    void DelayJumpInAir()
    {
        delayJumpInAir = false;
    }

    public void StuntButtonClicked()
    {
        FindObjectOfType<pedalControls>().Stunt360();
    }

    public void Stunt()
    {

    }

    void StuntButtonActivate()
    {
        stuntButton.SetActive(true);
        Invoke("StuntButtonDeacctivate", .8f);
    }

    void StuntButtonDeacctivate()
    {
        stuntButton.SetActive(false);
    }

    public void Up()
    {
        // The jump counts only after a "jump" trigger has set jumpOnPath; it also offers the stunt
        // button for 0.8 s.
        if (jumpOnPath)
        {
            jumpPressed = true;
            StuntButtonActivate();
        }
    }

    public void RightButtonClicked(float h)
    {

        // The float argument is not used; only the direction flags change.
        turnRight = true;
        turnLeft = false;
    }

    public void LeftButtonClicked(float h)
    {

        turnRight = false;
        turnLeft = true;
    }

    public void NoTurn()
    {
        turnLeft = false;
        turnRight = false;
    }
}
