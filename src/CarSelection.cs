/*
 * Drives the car picker screen: arrow buttons step a single visible car through the cars array.
 * Per-car PlayerPrefs keys "car0", "car1" and so on, with 1 meaning owned, decide whether the
 * Select or Buy controls show. Buying spends the saved "userCash" after a confirmation dialog. The
 * Soomla store's lifetime no-ads item unlocks every car, checked at Start and when store
 * initialization or a purchase event arrives. Selecting saves "selectedCar", shows an interstitial
 * and loads LevelSelection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using UnityEngine.Advertisements;
using Soomla.Store;

public class CarSelection : MonoBehaviour
{

    public GameObject[] cars;
    public int[] carPrice;
    public GameObject leftBT, rightBT;
    public Text carValue;
    public GameObject locked, BuyBT, SelectBT;
    public GameObject loading;
    public GameObject watchVedioBT;
    int carIndex;
    public Text playerCash;
    public GameObject cashConfirmationDialogue, notEnougCashDialogue;
    public GameObject UnlockAllBtn;

    int userCash;

    void Awake()
    {

        Time.timeScale = 1;
        // Subscribes to store events here so that a store finishing initialization after Start, or
        // a later purchase, still unlocks the cars.
        Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        Soomla.Store.StoreEvents.OnItemPurchased += onItemPurchased;

        playerCash.text = userCash.ToString() + " XPs";
        // The first car is always owned, which is why locked cars start at index 1 and carPrice is
        // read at carIndex - 1.
        PlayerPrefs.SetInt("car0", 1);
        leftBT.SetActive(false);
        rightBT.SetActive(false);
        locked.SetActive(false);
        BuyBT.SetActive(false);
        watchVedioBT.SetActive(false);
        cashConfirmationDialogue.SetActive(false);
        notEnougCashDialogue.SetActive(false);
        cars[0].SetActive(true);
        leftBT.SetActive(true);
        rightBT.SetActive(true);
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {

        if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID))
        {
            UnLockEveryThing();
        }
    }

    public void onSoomlaStoreInitialized()
    {
        if (StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0)
        {
            UnLockEveryThing();
            UnlockAllBtn.SetActive(false);
        }
    }

    void Start()
    {
        userCash = PlayerPrefs.GetInt("userCash");
        // The static flag survives scene loads, so the store is initialized at most once per run
        // of the app even if this screen opens again.
        if (!GameConstant.soomlaInit)
        {
            GameConstant.soomlaInit = true;
            SoomlaStore.Initialize(new SoomlaIAPScript());

        }

        // Covers a store already initialized on an earlier visit; a first initialization reports
        // through onSoomlaStoreInitialized instead.
        if (StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 && SoomlaStore.Initialized)
        {
            UnLockEveryThing();
        }

        Time.timeScale = 1;
    }


    public void UnlockAllButtonClicked()
    {
        StoreInventory.BuyItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
    }

    public void UnLockEveryThing()
    {
        // Writes ownership for indices 1 through 4, then refreshes the buttons as if the car on
        // display is owned.
        PlayerPrefs.SetInt("car1", 1);
        PlayerPrefs.SetInt("car2", 1);
        PlayerPrefs.SetInt("car3", 1);
        PlayerPrefs.SetInt("car4", 1);
        CarIsUnLocked();
    }

    void Update()
    {

        playerCash.text = PlayerPrefs.GetInt("userCash") + " XPs";

        if (Advertisement.IsReady())
        {
            watchVedioBT.SetActive(true);
        }
        // Arrow visibility is recomputed every frame from the index: no right arrow on the last
        // car, no left arrow on the first.
        if (carIndex + 1 >= cars.Length)
        {
            rightBT.SetActive(false);
        }
        else
        {
            rightBT.SetActive(true);
        }
        if (carIndex == 0)
        {
            leftBT.SetActive(false);
        }
        else
        {
            leftBT.SetActive(true);
        }
    }

    void HideAllCarsAtStart()
    {
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
    }

    public void BackButtonClicked()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        SceneManager.LoadScene("Home");
    }

    public void RightButtonClicked()
    {
        if (carIndex < cars.Length - 1)
        {
            cars[carIndex].SetActive(false);
            carIndex++;
            cars[carIndex].SetActive(true);
            // An absent key reads as 0, so a car never bought or unlocked shows as locked.
            if (PlayerPrefs.GetInt("car" + carIndex) == 1)
            {
                CarIsUnLocked();
            }
            else
            {
                CarIsLocked();
            }
        }
    }

    public void LeftButtonClicked()
    {
        if (carIndex == 0)
        {
            leftBT.SetActive(false);
        }
        if (carIndex > 0)
        {
            cars[carIndex].SetActive(false);
            carIndex--;
            cars[carIndex].SetActive(true);
            if (PlayerPrefs.GetInt("car" + carIndex) == 1)
            {
                CarIsUnLocked();
            }
            else
            {
                CarIsLocked();
            }
        }
    }

    void CarIsLocked()
    {
        SelectBT.SetActive(false);
        locked.SetActive(true);
        BuyBT.SetActive(true);
        // Prices are offset by one because car 0 has no price; for example, carIndex 2 shows
        // carPrice[1].
        carValue.text = carPrice[carIndex - 1].ToString() + "XPs";
    }

    void CarIsUnLocked()
    {
        SelectBT.SetActive(true);
        locked.SetActive(false);
        BuyBT.SetActive(false);
        carValue.text = " ";
    }

    void CarsStatus()
    {
        if (carIndex == 0)
        {
            SelectBT.SetActive(true);
        }
    }

    public void BuyButtonClicked()
    {
        userCash = PlayerPrefs.GetInt("userCash");
        // Cash is reread from storage because ad rewards and run results change it outside this
        // screen.
        if (carPrice[carIndex - 1] <= userCash)
        {

            cashConfirmationDialogue.SetActive(true);
        }
        else
        {

            notEnougCashDialogue.SetActive(true);
        }
    }

    public void CashConfirmationDialogue_Yes()
    {
        // Expects BuyButtonClicked to have compared the price with the cash; the price is
        // subtracted here without checking again.
        userCash = PlayerPrefs.GetInt("userCash");
        PlayerPrefs.SetInt("car" + carIndex, 1);
        userCash = userCash - carPrice[carIndex - 1];
        PlayerPrefs.SetInt("userCash", userCash);
        playerCash.text = userCash.ToString() + " XPs";
        cashConfirmationDialogue.SetActive(false);
        PlayerPrefs.SetInt("selectedCar", carIndex);
        CarIsUnLocked();
    }

    public void CashConfirmationDialogue_No()
    {
        cashConfirmationDialogue.SetActive(false);
    }

    public void NotEnougCashDialogue_Ok()
    {
        notEnougCashDialogue.SetActive(false);
    }



    public void SelectButtonClicked()
    {
        loading.SetActive(true);
        // Invoke runs on scaled time, which Awake and Start set to 1, so the ad fires after 0.8 s
        // and the scene changes at 2 s.
        Invoke("showad", 0.8f);
        Invoke("loadlevel", 2f);
        PlayerPrefs.SetInt("selectedCar", carIndex);
    }

    void showad()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
    }

    void loadlevel()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    public void watchvideobutton()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            // The 500 reward is credited as soon as Show is called, without waiting on any result
            // from the ad.
            int UserCash = PlayerPrefs.GetInt("userCash");
            UserCash += 500;
            PlayerPrefs.SetInt("userCash", UserCash);
        }
    }
}
