/*
 * Owns the level's dialogs and time scale. Failure and completion each run a timed chain: a status
 * image, an interstitial one second later, then the result dialog with time stopped. Completion
 * also unlocks the next level number in "totalLevels" and adds 1000 saved cash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayHandler : MonoBehaviour
{

    public GameObject enviroment;
    public GameObject gameFailDialgue, pauseDialogue, gameFailImage, objectiveDialogue, gameCompleteDialogue, completeImage, bustedImaged;
    bool isGameEnded;
    void Awake()
    {
        enviroment.SetActive(true);
        // The environment object is activated, and a copy of it is created as well.
        Instantiate(enviroment);
        isGameEnded = false;
        Time.timeScale = 1;
        completeImage.SetActive(false);
        objectiveDialogue.SetActive(true);
        gameFailImage.SetActive(false);
        gameFailDialgue.SetActive(false);
        pauseDialogue.SetActive(false);
    }

    public void ObjectiveDialugeDeactive()
    {
        Time.timeScale = 1;
        objectiveDialogue.SetActive(false);
    }


    public void PauseButoonClicked()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        pauseDialogue.SetActive(true);
        // Time stops after the ad call, and Resume sets it back to 1.
        Time.timeScale = 0;
    }

    public void PauseButoonClicked_Resume()
    {
        Time.timeScale = 1;
        pauseDialogue.SetActive(false);

    }

    public void PauseButoonClicked_Home()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }

        SceneManager.LoadScene("Home");

    }

    public void PauseButoonClicked_Restart()
    {
        Time.timeScale = 1;

        // Time is restored before reloading, since the pause and result dialogs leave it at 0.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GameFail()
    {
        // isGameEnded lets the failure chain start only once and keeps it from starting after a
        // completion.
        if (!isGameEnded)
        {
            gameFailImage.SetActive(true);
            // Invoke counts scaled time, so the steps wait 1 s each; ShowFailDialogue then stops
            // time.
            Invoke("ShowAdd", 1f);
            isGameEnded = true;
        }
    }

    public void ShowAdd()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Invoke("ShowFailDialogue", 1);
    }

    public void ShowFailDialogue()
    {
        Time.timeScale = 0;
        gameFailImage.SetActive(false);
        gameFailDialgue.SetActive(true);
    }

    public void GameComplete()
    {
        bustedImaged.SetActive(false);
        completeImage.SetActive(true);
        Invoke("ShowAdd2", 1f);

        int levelReached = PlayerPrefs.GetInt("totalLevels", 1);
        // Scene names must be integer level numbers, or int.Parse throws. For example, finishing
        // scene "3" with totalLevels at 2 stores 4; a missing key reads as 1.
        int currentLevelTrigger = int.Parse(SceneManager.GetActiveScene().name);
        currentLevelTrigger++;
        if (levelReached < currentLevelTrigger)
        {
            PlayerPrefs.SetInt("totalLevels", currentLevelTrigger);
        }

        int UserCash = PlayerPrefs.GetInt("userCash");
        UserCash += 1000;
        PlayerPrefs.SetInt("userCash", UserCash);
        isGameEnded = true;
    }

    public void ShowAdd2()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Invoke("ShowCompleteDialogue", 2);
    }

    public void ShowCompleteDialogue()
    {
        Time.timeScale = 0;
        completeImage.SetActive(false);
        gameCompleteDialogue.SetActive(true);
    }
    public void NextButtonClicked()
    {
        // Loads the scene after this one in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
