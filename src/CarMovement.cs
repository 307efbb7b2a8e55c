/*
 * Moves the car forward along x at a slowly rising speed and counts seconds as score until the
 * shared isCollide flag is set from elsewhere. On the first physics step after that, it settles
 * the run once. It compares the rounded score with the stored best, updates the result texts,
 * switches the music to the fail clip and adds the score to the saved cash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class CarMovement : MonoBehaviour
{

    public Text playerScore;
    public GameObject highScoreText, highScoreObject, jumpButton;
    public Text finalePlayerScore, prevHighScore;
    public float movVal = 0.5f;
    public AudioSource backgroundMusic;
    public AudioClip failSound;
    float speed;
    public static bool isCollide;
    float score;
    bool isFailed;

    // Use this for initialization
    void Start()
    {

        isFailed = false;
        highScoreObject.SetActive(true);
        highScoreText.SetActive(false);
        playerScore.text = string.Empty;
        // isCollide is static and outlives a scene reload, so it is cleared here.
        isCollide = false;
    }

    void FixedUpdate()
    {

        // Inside FixedUpdate, Time.deltaTime is the physics step, so with a 0.02 s step speed
        // gains 0.000004 per step. It keeps rising after a collision.
        speed += Time.deltaTime * 0.0002f;

        if (!isCollide)
        {

            float translation = movVal * Time.deltaTime;
            translation += speed;
            transform.position = new Vector3(transform.position.x + translation, transform.position.y, transform.position.z);

            score += Time.deltaTime;
            playerScore.text = Mathf.Round(score).ToString();

        }
        else if (!isFailed)
        {

            // A missing key reads as 0, so the first finished run with a rounded score above 0
            // becomes the best. For example, a score of 12.6 rounds to 13 and beats a stored 10.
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
                backgroundMusic.Play ();
                jumpButton.SetActive(false);
				int UserCash = PlayerPrefs.GetInt ("userCash");
				UserCash += (int)Mathf.Round (score);
				PlayerPrefs.SetInt ("userCash", UserCash);
            }
            else
            {
                finalePlayerScore.text = Mathf.Round(score).ToString();
                prevHighScore.text = PlayerPrefs.GetInt("playerScore").ToString();
                backgroundMusic.Stop();
                backgroundMusic.loop = false;
                backgroundMusic.clip = failSound;
                backgroundMusic.Play ();
                jumpButton.SetActive(false);
				int UserCash = PlayerPrefs.GetInt ("userCash");
				UserCash += (int)Mathf.Round (score);
				PlayerPrefs.SetInt ("userCash", UserCash);
            }

			// Set after either branch so the settlement runs only once.
			isFailed = true;
        }


    }


}
