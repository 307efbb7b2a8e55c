/*
 * Drives the game's scenes end to end through a simulated player, then checks what it leaves
 * behind: which objects are active, UI text, stored prefs, time scale, positions, velocities and
 * lines written to standard error. Each test loads a scene, acts through clicks, swipes, trigger
 * entries and elapsed time, and asserts on the result. Prefs, frame time, time scale and several
 * flags are static and shared across tests, so test parallelization is turned off and the
 * constructor resets part of that state before every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/JOBS.md, through the player's scenes and commands, then the rules they rest on.</summary>
public class JobTests
{
    /// <summary>
    /// Receives everything written to Console.Error once the constructor redirects it, so ad, stunt
    /// and kill messages can be counted per test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and each test gets
    /// an empty log.
    /// </summary>
    public JobTests()
    {
        Player.Register();
        // Prefs live in a static store, so earlier tests' cash and unlocks would leak in without
        // this; the tests rely on unset keys reading as 0, e.g. car1 after a cancelled purchase.
        PlayerPrefs.values.Clear();
        Console.SetError(log);
        // Frame time is static and some tests lower it to 1/60, so it is put back to 0.02 seconds
        // here.
        Engine.frameTime = 0.02f;
    }

    /// <summary>
    /// One 0.02 second step after loading lets the scene run a frame before the test asserts on it.
    /// </summary>
    static void Load(string scene)
    {
        Player.Load(scene);
        Player.Run(0.02f);
    }

    /// <summary>
    /// Relies on Unity's GameObject.Find returning null for inactive objects as well as missing
    /// ones, so false means hidden or absent.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    static string TextOf(string name) => Player.Find(name).GetComponent<Text>().text;
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    static Vector3 Pos(string name) => Player.Find(name).transform.position;
    static Vector3 Velocity(string name) => Player.Find(name).GetComponent<Rigidbody>().velocity;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// The argument is a regex and every match counts, so two messages on one line count twice.
    /// </summary>
    int Logged(string line) => Regex.Matches(log.ToString(), line).Count;

    [Fact]
    public void BrowseCars()
    {
        // The first car is shown with no left button; each right click moves one car along.
        Load("CarSelection");
        Assert.False(Active("leftBT"));
        Player.Click("RightButtonClicked");
        Assert.False(Active("car0"));
        Assert.True(Active("car1") && Active("locked") && Active("BuyBT") && Active("leftBT"));
        Assert.False(Active("SelectBT"));
        // Prices fit 500 per index: car1 500, car3 1500, car4 2000.
        Assert.Equal("500XPs", TextOf("carValue"));
        // 1 + 4 clicks reach car4, the last car, where the right button hides.
        for (int i = 0; i < 4; i++)
        {
            Player.Click("RightButtonClicked");
        }
        Assert.True(Active("car4"));
        Assert.False(Active("rightBT"));
        Assert.Equal("2000XPs", TextOf("carValue"));
        Player.Click("LeftButtonClicked");
        Assert.True(Active("car3") && Active("rightBT"));
        Assert.False(Active("car4"));
        Assert.Equal("1500XPs", TextOf("carValue"));
        // Ownership is read when a car is shown, so marking car2 owned before moving left makes it
        // arrive with Select instead of locked and Buy.
        PlayerPrefs.SetInt("car2", 1);
        Player.Click("LeftButtonClicked");
        Assert.True(Active("SelectBT"));
        Assert.False(Active("locked") || Active("BuyBT"));
    }

    [Fact]
    public void CashTextReadsStoredCash()
    {
        Load("CarSelection");
        PlayerPrefs.SetInt("userCash", 700);
        // The cash text is only refreshed on a later frame; note its "700 XPs" form has a space
        // that car prices lack.
        Player.Run(0.02f);
        Assert.Equal("700 XPs", TextOf("playerCash"));
    }

    [Fact]
    public void WatchVideoPaysFiveHundred()
    {
        Load("CarSelection");
        Assert.True(Active("watchVedioBT"));
        Player.Click("watchvideobutton");
        Assert.Equal(500, Pref("userCash"));
        Assert.Equal(1, Logged("ad: video shown"));
    }

    [Fact]
    public void BuyCar()
    {
        // 600 covers car1's 500, leaving 600 - 500 = 100 and making car1 the selected car.
        PlayerPrefs.SetInt("userCash", 600);
        Load("CarSelection");
        Player.Click("RightButtonClicked");
        Player.Click("BuyButtonClicked");
        Assert.True(Active("cashConfirmationDialogue"));
        Player.Click("CashConfirmationDialogue_Yes");
        Assert.False(Active("cashConfirmationDialogue"));
        Assert.Equal((1, 100, 1), (Pref("car1"), Pref("userCash"), Pref("selectedCar")));
        Assert.True(Active("SelectBT"));
    }

    [Fact]
    public void NotEnoughCashAndCancelledPurchaseChangeNothing()
    {
        // 999 is one short of car2's 1000 but enough for car1's 500, so one flow hits each dialog.
        PlayerPrefs.SetInt("userCash", 999);
        Load("CarSelection");
        Player.Click("RightButtonClicked");
        Player.Click("RightButtonClicked");
        Player.Click("BuyButtonClicked");
        Assert.True(Active("notEnougCashDialogue"));
        Assert.False(Active("cashConfirmationDialogue"));
        Player.Click("NotEnougCashDialogue_Ok");
        Assert.False(Active("notEnougCashDialogue"));
        Player.Click("LeftButtonClicked");
        Player.Click("BuyButtonClicked");
        Assert.True(Active("cashConfirmationDialogue"));
        Player.Click("CashConfirmationDialogue_No");
        Assert.False(Active("cashConfirmationDialogue"));
        // Answering No leaves car1 locked and the cash untouched.
        Assert.Equal((0, 999), (Pref("car1"), Pref("userCash")));
        Assert.True(Active("locked"));
    }

    [Fact]
    public void SelectShowsAdThenLoadsLevelSelection()
    {
        Load("CarSelection");
        Player.Click("RightButtonClicked");
        PlayerPrefs.SetInt("car1", 1);
        Player.Click("SelectButtonClicked");
        // Counting from the click: no interstitial at 0.74 s, one by 0.80 s, still CarSelection at
        // 1.90 s and LevelSelection by 2.00 s.
        Assert.True(Active("loading"));
        Assert.Equal(1, Pref("selectedCar"));
        Player.Run(0.74f);
        Assert.Equal(0, Logged("interstitial"));
        Player.Run(0.06f);
        Assert.Equal(1, Logged("interstitial"));
        Player.Run(1.1f);
        Assert.Equal("CarSelection", Scene);
        Player.Run(0.1f);
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void BackShowsAdAndLoadsHome()
    {
        Load("CarSelection");
        Player.Click("BackButtonClicked");
        Assert.Equal("Home", Scene);
        Assert.Equal(1, Logged("ad: video shown"));
    }

    [Fact]
    public void UnlockAllOnlyWithCompletedPurchase()
    {
        Load("CarSelection");
        Player.Click("RightButtonClicked");
        // The button alone unlocks nothing; the unlock only happens once the lifetime product's
        // purchase completes.
        Player.Click("UnlockAllButtonClicked");
        Assert.Equal(0, Pref("car1"));
        Assert.True(Active("locked"));
        StoreInventory.CompletePurchaseForTest(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
        // The unlock covers car1 to car4 and refreshes the shown car at once.
        Assert.All(new[] { "car1", "car2", "car3", "car4" }, car => Assert.Equal(1, Pref(car)));
        Assert.True(Active("SelectBT"));
        Assert.False(Active("locked"));

        // With soomlaInit false, the reloaded scene has no active unlock-all button.
        GameConstant.soomlaInit = false;
        Load("CarSelection");
        Assert.False(Active("UnlockAllBtn"));
    }

    [Fact]
    public void Tutorial()
    {
        // This test runs frames at 1/60 second rather than 0.02.
        Engine.frameTime = 1 / 60f;
        Load("Demo");
        Player.Click("TutorailOkButton");
        Assert.False(Active("tutorialImage"));
        for (int i = 0; i < 3; i++)
        {
            // The second argument is where the swipe happens; 600 is in the half that tilts, and
            // three right swipes at 10 degrees each give 30.
            Player.Swipe(50, 600);
        }
        Assert.Equal("Swipe Down", TextOf("swipeText"));
        Assert.Equal(30, Player.Find("path").transform.eulerAngles.z, 3);
        for (int i = 0; i < 3; i++)
        {
            // Three left swipes bring the path back to 0 and move the hint from hand1 to hand2.
            Player.Swipe(-50, 600);
        }
        Assert.False(Active("hand1"));
        Assert.True(Active("hand2"));
        Assert.Equal(0, Player.Find("path").transform.eulerAngles.z, 3);
        for (int i = 0; i < 3; i++)
        {
            // Three hydraulics presses are not enough; the fourth marks the demo done, shows the
            // play button and lowers the van.
            Player.Click("VanHydrolics");
        }
        Assert.False(Active("playButton"));
        Player.Click("VanHydrolics");
        Assert.Equal(1, Pref("demo"));
        Assert.True(Active("nowPlayText") && Active("playButton"));
        Assert.True(Player.Find("_parent").GetComponent<Animator>().bools["vanDown"]);
        Player.Click("PlayButtonClicked");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void DriveFasterAsTimeGoes()
    {
        Load("Game");
        float x0 = Pos("van").x;
        // The van's speed increases over time: more than 1.9 units in the first 4 s and more in
        // the next 4 s, while the score text follows whole seconds (4, then 8).
        Player.Run(4);
        float x1 = Pos("van").x;
        Assert.Equal("4", TextOf("playerScore"));
        Player.Run(4);
        Assert.True(x1 - x0 > 1.9f);
        Assert.True(Pos("van").x - x1 > x1 - x0);
        Assert.Equal("8", TextOf("playerScore"));
    }

    [Fact]
    public void SwipeTiltsTheCurrentRoadPiece()
    {
        Load("Game");
        // Each swipe turns the current road piece 10 degrees; eulerAngles wraps, so 10 - 20 = -10
        // reads as 350.
        Player.Swipe(50, 600);
        Assert.Equal(10, Player.Find("path").transform.eulerAngles.z, 3);
        Player.Swipe(-50, 600);
        Player.Swipe(-50, 600);
        Assert.Equal(350, Player.Find("path").transform.eulerAngles.z, 3);
        // Entering the clone makes it the current piece, so later swipes turn it and the original
        // keeps 350.
        Player.Enter("van", "path(Clone)");
        Player.Swipe(50, 600);
        Assert.Equal(10, Player.Find("path(Clone)").transform.eulerAngles.z, 3);
        Assert.Equal(350, Player.Find("path").transform.eulerAngles.z, 3);
        Engine.frameTime = 1 / 60f;
        for (int i = 0; i < 3; i++)
        {
            Player.Swipe(-50, 600);
        }
        // 10 - 3 × 10 = -20, which reads as 340.
        Assert.Equal(340, Player.Find("path(Clone)").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void LeftHalfSwipeAndUnmovedTouchTiltNothing()
    {
        Load("Game");
        // Swipes at 200 and 400 count as the left half and a zero-distance swipe counts as
        // unmoved, so none of them tilt the path.
        Player.Swipe(50, 200);
        Player.Swipe(-50, 400);
        Player.Swipe(0, 600);
        Assert.Equal(0, Player.Find("path").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void HydraulicsToggleUpAndDown()
    {
        Load("Game");
        Animator animator = Player.Find("_parent").GetComponent<Animator>();
        // Each press flips the state: the jet shows only while up, and vanUp and vanDown are
        // always opposite.
        foreach (bool up in new[] { true, false, true, false })
        {
            Player.Click("VanHydrolics");
            Assert.Equal(up, Active("jet"));
            Assert.Equal((up, !up), (animator.bools["vanUp"], animator.bools["vanDown"]));
        }
    }

    [Fact]
    public void CrashBanksNewBestOnceThenFails()
    {
        Load("Game");
        Player.Run(5);
        // After 5 s the crash hides body and jet, detaches a tire and banks score 5 both as best
        // and into cash (0 + 5).
        Player.Enter("_parent", "crate");
        Assert.False(Active("body") || Active("jet"));
        Assert.True(Active("smookeParticle") && Active("highScoreText"));
        Assert.Null(Player.Find("tire1").transform.parent);
        Assert.Equal((5, 5), (Pref("playerScore"), Pref("userCash")));
        AudioSource music = Player.Find("backgroundMusic").GetComponent<AudioSource>();
        // Music switches to a non-looping fail clip that plays.
        Assert.Equal(("failSound", false, true), (music.clip.name, music.loop, music.isPlaying));
        Assert.False(Active("jumpButton"));
        float x = Pos("van").x;
        // The van stays put after the crash, and cash is not paid again; the fail image appears
        // between 2.9 s and 3.0 s.
        Player.Run(2.9f);
        Assert.Equal(x, Pos("van").x);
        Assert.Equal(5, Pref("userCash"));
        Assert.False(Active("gameFailImage"));
        Player.Run(0.1f);
        Assert.True(Active("gameFailImage"));
    }

    [Fact]
    public void CrashBelowBestShowsPreviousBest()
    {
        PlayerPrefs.SetInt("playerScore", 100);
        PlayerPrefs.SetInt("userCash", 10);
        Load("Game");
        Player.Run(3);
        Player.Enter("_parent", "crate");
        Player.Run(1);
        // Score 3 is below best 100, so the best stays, cash becomes 10 + 3 = 13 and the previous
        // best is shown.
        Assert.Equal((100, 13), (Pref("playerScore"), Pref("userCash")));
        Assert.Equal(("100", "3"), (TextOf("prevHighScore"), TextOf("finalePlayerScore")));
        Assert.False(Active("highScoreText"));
    }

    [Fact]
    public void RoadPiecesAheadAndRemovedBehind()
    {
        Load("Game");
        float[] Copies() => Engine.objects.Where(o => o.name == "path(Clone)").Select(o => o.transform.position.x).ToArray();
        Player.Run(0.02f);
        // Road copies sit 4 units apart; after 8 s a third appears at 12, and the PathKiller
        // removes the one at 4.
        Assert.Equal(new float[] { 4, 8 }, Copies());
        Player.Run(8);
        Assert.Equal(new float[] { 4, 8, 12 }, Copies());
        Player.Enter("PathKiller", "path(Clone)");
        Assert.Equal(new float[] { 8, 12 }, Copies());
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        Load("Game");
        Assert.True(Active("objectiveDialogue"));
        Player.Click("ObjectiveDialugeDeactive");
        Assert.False(Active("objectiveDialogue"));
        // Pausing freezes time and shows one video ad; Resume restores scale 1.
        Player.Click("PauseButoonClicked");
        Assert.True(Active("pauseDialogue"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Logged("ad: video shown"));
        Player.Click("PauseButoonClicked_Resume");
        Assert.False(Active("pauseDialogue"));
        Assert.Equal(1, Time.timeScale);
        // Restart reloads Game with its objective dialog and logs no ad; Home logs the second one.
        Player.Click("PauseButoonClicked_Restart");
        Assert.Equal("Game", Scene);
        Assert.True(Active("objectiveDialogue"));
        Player.Click("PauseButoonClicked_Home");
        Assert.Equal("Home", Scene);
        Assert.Equal(2, Logged("ad: video shown"));
    }

    [Fact]
    public void FailShowsSequenceOnce()
    {
        Load("Game");
        // A second fail click does not restart the sequence: one interstitial between 0.94 s and
        // 0.98 s, then the dialog by 1.98 s with time frozen.
        Player.Click("GameFail");
        Player.Click("GameFail");
        Assert.True(Active("gameFailImage"));
        Player.Run(0.94f);
        Assert.Equal(0, Logged("interstitial"));
        Player.Run(0.04f);
        Assert.Equal(1, Logged("interstitial"));
        Player.Run(1);
        Assert.True(Active("gameFailDialgue"));
        Assert.False(Active("gameFailImage"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Logged("interstitial"));
    }

    [Fact]
    public void CompleteLevelPaysAndUnlocksNext()
    {
        Load("2");
        Player.Click("GameComplete");
        Assert.True(Active("completeImage"));
        // Completing level 2 pays 1000 and sets totalLevels to 3; the interstitial comes within 1
        // s and the frozen dialog by 3 s.
        Assert.Equal((1000, 3), (Pref("userCash"), Pref("totalLevels")));
        Player.Run(1);
        Assert.Equal(1, Logged("interstitial"));
        Assert.False(Active("gameCompleteDialogue"));
        Player.Run(2);
        Assert.True(Active("gameCompleteDialogue"));
        Assert.Equal(0, Time.timeScale);
        Player.Click("NextButtonClicked");
        Assert.Equal("3", Scene);
    }

    [Fact]
    public void SteerPushesBikeSideways()
    {
        Load("1");
        // Steering for 1 s drives z velocity past -70; NoTurn holds it steady; steering left
        // raises it by more than 70.
        Player.Click("RightButtonClicked", 1);
        Player.Run(1);
        Assert.True(Velocity("bike").z < -70);
        Player.Click("NoTurn");
        float vz = Velocity("bike").z;
        Player.Run(1);
        Assert.Equal(vz, Velocity("bike").z);
        Player.Click("LeftButtonClicked", 1);
        Player.Run(1);
        Assert.True(Velocity("bike").z > vz + 70);
    }

    [Fact]
    public void ScoreIsBankedOnceAfterSevenSecondsOfFalling()
    {
        Load("1");
        Player.Run(2);
        // On this level the score text reads 3 after 2 s.
        Assert.Equal("3", TextOf("playerScore"));
        Player.Enter("bike", "fall");
        // The fail lands between 6.9 s and 7.1 s after falling, and cash stays 0 until then.
        Player.Run(6.9f);
        Assert.False(Active("gameFailImage"));
        Assert.Equal(0, Pref("userCash"));
        Player.Run(0.2f);
        Assert.True(Active("gameFailImage"));
        int score = int.Parse(TextOf("finalePlayerScore"));
        Assert.True(score > 10);
        // The score is banked once as best and cash; another second adds nothing more.
        Assert.Equal((score, score), (Pref("playerScore"), Pref("userCash")));
        Player.Run(1);
        Assert.Equal(score, Pref("userCash"));
        Assert.Equal("failSound", Player.Find("backgroundMusic").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void Zones()
    {
        Load("1");
        Player.Enter("bike", "pause");
        // The pause zone slows time to 0.3 and the fall zone restores 1.
        Assert.Equal(0.3f, Time.timeScale);
        Player.Enter("bike", "jump");
        Assert.True(Active("jumpButton"));
        Player.Find("bike").transform.position = new Vector3(0, 0, 5);
        Player.Enter("bike", "fall");
        Assert.Equal(1, Time.timeScale);
        // Falling disables both bike control scripts and the jump animator, and detaches GameEnd
        // facing 89 degrees with z 0.
        Assert.False(Player.Find("bike").GetComponent<bicycle_code>().enabled || Player.Find("bike").GetComponent<pedalControls>().enabled);
        Assert.False(Player.Find("jumpAnim").GetComponent<Animator>().enabled);
        Transform end = Player.Find("GameEnd").transform;
        Assert.Null(end.parent);
        Assert.Equal((89f, 0f), (end.eulerAngles.y, end.position.z));
        // Vertical velocity is zeroed on entry and turns downward within 0.3 s.
        Assert.Equal(0, Velocity("bike").y);
        Player.Run(0.3f);
        Assert.True(Velocity("bike").y < 0);
        Player.Enter("bike", "obsorver");
        Assert.True(Player.Find("bike").GetComponent<bicycle_code>().enabled && Player.Find("bike").GetComponent<pedalControls>().enabled);
        Player.Run(8);
        Assert.False(Active("gameFailImage"));
        // The sides zone fails between 1.9 s and 2.0 s and pays the final score into cash.
        Player.Enter("bike", "sides");
        Player.Run(1.9f);
        Assert.False(Active("gameFailImage"));
        Player.Run(0.1f);
        Assert.True(Active("gameFailImage"));
        Assert.Equal(TextOf("finalePlayerScore"), Pref("userCash").ToString());
    }

    [Fact]
    public void JumpMarksTheFallAndShowsStunt()
    {
        Load("1");
        // Up shows the stunt button only after the jump zone, and it hides again within 0.8 s.
        Player.Click("Up");
        Assert.False(Active("stuntButton"));
        Player.Enter("bike", "jump");
        Player.Click("Up");
        Assert.True(Active("stuntButton"));
        Player.Run(0.8f);
        Assert.False(Active("stuntButton"));
        Player.Click("StuntButtonClicked");
        Assert.Equal(1, Logged("stunt 360"));
        Player.Enter("bike", "fall");
        // A fall after a jump pushes the bike forward, leaves setLose false and keeps GameEnd
        // under the bike, unlike a plain fall.
        Assert.True(Velocity("bike").x > 0);
        Assert.False(ChecKGrounded.setLose);
        Assert.Equal("bike", Player.Find("GameEnd").transform.parent.name);
    }

    [Fact]
    public void CameraFollowsAndLiftsWhileAirborne()
    {
        Load("1");
        Player.Run(0.5f);
        Transform cam = Player.Find("camera").transform;
        Assert.Equal((3f, 0f), (cam.position.y, cam.eulerAngles.x));
        // Airborne lifts the camera from y 3 to 13 and pitches it to 48.5; after landing it holds
        // 13 for 2.9 s, drops back to 3 by 3.1 s and eases its pitch.
        controlHub.isGrounded = false;
        Player.Run(0.5f);
        Assert.Equal((13f, 48.5f), (cam.position.y, cam.eulerAngles.x));
        controlHub.isGrounded = true;
        Player.Run(2.9f);
        Assert.Equal(13, cam.position.y);
        Player.Run(0.2f);
        Assert.Equal(3, cam.position.y);
        Assert.True(cam.eulerAngles.x < 48.5f);
    }

    [Fact]
    public void KillZoneFailsOnce()
    {
        Load("1");
        Player.Enter("GameEnd", "bike");
        // A repeated kill-zone entry still logs "Kill" once and fails once, between 0.04 s and
        // 0.08 s.
        Player.Enter("GameEnd", "bike");
        Player.Run(0.04f);
        Assert.False(Active("gameFailImage"));
        Player.Run(0.04f);
        Assert.True(Active("gameFailImage"));
        Assert.Equal(1, Logged("Kill"));
    }

    [Fact]
    public void ObstacleFailsOnlyForTheBike()
    {
        Load("1");
        // Only contact with the bike fails the game.
        Player.Hit("obstacle", "camera");
        Assert.False(Active("gameFailImage"));
        Player.Hit("obstacle", "bike");
        Assert.True(Active("gameFailImage"));
    }

    [Fact]
    public void CatchZoneHidesForTheBike()
    {
        Load("1");
        // Only the bike's entry hides the catch zone.
        Player.Enter("obsorver", "pause");
        Assert.True(Active("obsorver"));
        Player.Enter("obsorver", "bike");
        Assert.False(Active("obsorver"));
    }

    [Fact]
    public void JumpZoneSetsActivateJump()
    {
        Load("1");
        // The flag is static and persists across tests, so it is cleared before the zone sets it.
        ActivateJump.activeJump = false;
        Player.Enter("activeJump", "pause");
        Assert.True(ActivateJump.activeJump);
    }

    [Fact]
    public void StoreExampleOpensWindow()
    {
        Load("StoreExample");
        Assert.True(Active("ExampleWindow"));
    }
}
