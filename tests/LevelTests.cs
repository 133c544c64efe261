/*
 * Drives level selection and the main game scene through scripted input lines, then checks scene
 * names, shown objects, saved values and logged service calls. Most tests enter a level through
 * the base class's Level helper, which sets the tutorial flag and the open levels before going
 * through the menu. They then use the returned Popwindows instance to read or set the clock and
 * completion state. Result screens appear only after a delay, so tests wait about 2.1 seconds
 * before checking for them.
 */
using System.Linq;
using Invector.vCamera;
using Invector.vCharacterController;
using Invector.vCharacterController.AI;
using MalbersAnimations;
using SIS;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelSelectionTests : Play
{
    [Fact]
    public void AnOpenLevelGoesThroughLoadingAndALockedOneDoesNothing()
    {
        // LevelButton2 is clicked before any level past the first is open, so the scene must stay
        // on level selection.
        Do("MainMenu play LevelSelection", "click LevelButton2");
        Assert.Equal("LevelSelection", Scene);
        Do("click LevelButton1", "wait 0.9");
        // At 0.9 seconds the loading scene is active and the chosen level is already saved as
        // CurrentLevel. By 1.1 seconds the main scene shows only Level1, which is why the Level
        // helper waits 1.1 seconds.
        Assert.Equal(("Loading", 1), (Scene, PlayerPrefs.GetInt("CurrentLevel")));
        Do("wait 0.2");
        Assert.True(Scene == "MainScene" && Shown("Level1") && !Shown("Level2"));
    }

    [Fact]
    public void FinishingALevelOpensTheNext()
    {
        Level(1);
        // Moving Rider0 is enough to complete level 1 here. The 2.1 second wait lets the result
        // screen appear before "next" returns to level selection, where LevelButton2 is now open.
        Do("move Rider0 0 0 47", "wait 2.1", "Popwindows next", "click LevelButton2", "wait 1.1");
        Assert.True(Shown("Level2"));
    }
}

public class MainSceneTests : Play
{
    [Fact]
    public void SetUpPlacesTheSavedRiderAndTheHorseAndFollowsTheRider()
    {
        // With PlayerId 1 the scene must place Rider1 and leave Rider0 out.
        GlobalValue.PlayerId = 1;
        var level = Level(2);
        var rider = Find("Rider1");
        Assert.True(Shown("Level2") && !Shown("Level1") && !Shown("Rider0"));
        Assert.Equal(Find("Spawn2").transform.position, rider.transform.position);
        Assert.Equal(Find("HorseSpawn2").transform.position, Find("Horse").transform.position);
        // The minimap and the third-person camera must both follow the rider object that was
        // placed.
        Assert.Same(rider, level.map.m_Target);
        Assert.Same(rider.transform, Find("Camera").GetComponent<vThirdPersonCamera>().target);
    }

    [Fact]
    public void TutorialOnFirstPlayElseTheClockStartsAndEveryThirdLevelAsksForARating()
    {
        // tutorialSeen false clears GlobalValue.Tutorial, so the level opens on the tutorial with
        // the clock held.
        var level = Level(1, tutorialSeen: false);
        // The starting time is only bounded, not fixed, so any value from 220 to 280 passes.
        Assert.InRange(level.myTimer, 220, 280);
        Assert.True(Shown("Tutorial") && !level.isTimeRunning && !Shown("RatePrompt"));
        Do("Popwindows menu");
        // Level 3 brings up the rate prompt and logs an interstitial numbered 0.
        level = Level(3);
        Assert.True(level.isTimeRunning && !Shown("Tutorial"));
        Assert.True(Shown("RatePrompt") && Logged("ConsoliAds.ShowInterstitial 0"));
    }

    [Fact]
    public void NoAdsOwnedShowsNoInterstitial()
    {
        // Owning no_ads must suppress the interstitials that restart and next otherwise log.
        DBManager.SetPurchase("no_ads");
        Level(3);
        Do("Popwindows restart", "Popwindows next");
        Assert.True(Shown("LevelButton1") && !Engine.log.Any(line => line.StartsWith("ConsoliAds.ShowInterstitial")));
    }

    [Fact]
    public void HudShowsTotalsAndTheClockAndATimeOutFailsHoldingIt()
    {
        GlobalValue.SavedMedals = 7;
        GlobalValue.SavedCash = 40;
        var level = Level(1);
        // 125.7 seconds shows as "02:05": two whole minutes and five seconds, with the fraction
        // dropped.
        level.myTimer = 125.7f;
        Do("wait 0.01");
        Assert.Equal(("7", "40", "02:05"), (Text("Medals"), Text("Cash"), Text("Timer")));
        // When the last second runs out the level is complete at once, but the fail screen waits.
        // By 3.1 seconds it shows, and the clock is held at zero rather than going negative.
        level.myTimer = 1;
        Do("wait 1.1");
        Assert.True(level.IsCompleted && !Shown("Fail"));
        Do("wait 2");
        Assert.True(Shown("Fail") && Text("Timer") == "00:00" && level.myTimer == 0);
    }

    [Fact]
    public void SuspectGivingUpWinsTheRewardOnceThenTheSuccessScreen()
    {
        var level = Level(1);
        level.myTimer = 160;
        // A horse leaving and re-entering the suspect's range after this move makes it raise its
        // hands and stop its agent.
        Do("move Rider0 0 0 47", "exit Suspect1 Horse", "enter Suspect1 Horse");
        Assert.Equal(1, Find("Suspect1").GetComponent<Animator>().GetFloat("HandsUp"));
        Assert.Equal(0, Find("Suspect1").GetComponent<NavMeshAgent>().speed);
        Do("enter Finish1 Horse");
        // With 160 seconds left, reaching Finish1 pays 3 medals and 150 cash straight away. The
        // success screen shows the same amounts only after 2.1 seconds.
        Assert.Equal((3, 150), (GlobalValue.SavedMedals, GlobalValue.SavedCash));
        Assert.False(Shown("Success"));
        Do("wait 2.1");
        Assert.True(Shown("Success") && Text("LevelUpMedals") == "3" && Text("LevelUpCash") == "150");
    }

    [Fact]
    public void DefeatingEveryEnemyWins()
    {
        var level = Level(2);
        level.myTimer = 120;
        Do("wait 0.5");
        Assert.False(level.IsCompleted);
        Do("Finish2 EnemyDefeated");
        // 120 seconds left earns 2 medals and 100 cash, against 3 and 150 at 160 seconds.
        Assert.Equal((true, 2, 100), (level.IsCompleted, GlobalValue.SavedMedals, GlobalValue.SavedCash));
    }

    [Fact]
    public void RewardBracketsAreStrict()
    {
        var level = Level(1);
        // Select is lazy, so ScoreCounter runs in order while Assert.Equal enumerates, and each
        // pair is read right after its call.
        var totals = new[] { 150f, 100f, 50f }.Select(time =>
        {
            level.myTimer = time;
            level.ScoreCounter();
            return (GlobalValue.SavedMedals, GlobalValue.SavedCash);
        });
        // The saved totals carry on across calls. Exactly 150 seconds leaves (2,100), not the
        // (3,150) paid at 160 seconds. The call at 100 seconds then brings them to (3,150), and
        // the call at 50 seconds adds nothing.
        Assert.Equal(new[] { (2, 100), (3, 150), (3, 150) }, totals);
    }

    [Fact]
    public void NoWinAfterAFailAndNoFailAfterAWin()
    {
        Level(1);
        // Letting the suspect reach Destination1 fails the level, so touching Finish1 afterwards
        // must award no medals and show no success screen.
        Do("enter Suspect1 Destination1", "wait 2.1", "enter Finish1 Horse", "wait 2.1");
        Assert.True(Shown("Fail") && !Shown("Success") && GlobalValue.SavedMedals == 0);
        Do("Popwindows menu");
        Level(1);
        // In the reverse order the win stands, and the suspect's escape no longer fails the level.
        Do("enter Finish1 Horse", "wait 2.1", "enter Suspect1 Destination1", "wait 2.1");
        Assert.True(Shown("Success") && !Shown("Fail"));
    }

    [Fact]
    public void HorseNearSendsTheSuspectToItsGoalLeavingStopsItAndEscapingFails()
    {
        Level(1);
        var agent = Find("Suspect1").GetComponent<NavMeshAgent>();
        Do("enter Suspect1 Horse");
        // While the horse is near, the suspect's agent runs at speed 4 toward Goal1; leaving sets
        // its speed to 0.
        Assert.Equal((4f, Find("Goal1").transform.position), (agent.speed, agent.destination));
        Do("exit Suspect1 Horse");
        Assert.Equal(0, agent.speed);
        Do("enter Suspect1 Destination1", "wait 2.1");
        Assert.True(Shown("Fail"));
    }

    [Fact]
    public void FighterNearTurnsToItsAIInsteadOfGivingUp()
    {
        var level = Level(2);
        Do("move Rider0 0 0 47");
        var fighter = Find("Fighter");
        // On level 2 the fighter switches on its AI controller and keeps flee off, and getting
        // near does not complete the level.
        Assert.True(fighter.GetComponent<v_AIController>().enabled && !fighter.GetComponent<flee>().enabled && !level.IsCompleted);
    }

    [Fact]
    public void DeathStopsTheClockAndCashRevivesOnlyWhenThereIsEnough()
    {
        GlobalValue.SavedCash = 100;
        var level = Level(1);
        Do("Popwindows OnPlayerDead", "wait 2.1");
        // The clock is read once the player is dead and must still match a second later, showing
        // that death stopped it.
        float clock = level.myTimer;
        // 150 is more than the 100 held, so this revive is refused: the screen stays up and the
        // cash is untouched.
        Do("wait 1", "Popwindows ReviveWithCash 150");
        Assert.True(Shown("ReviveScreen") && level.myTimer == clock && GlobalValue.SavedCash == 100);
        Do("Popwindows ReviveWithCash 60");
        // A revive costing 60 takes the balance from 100 to 40, and the rider comes back with 140
        // health.
        Assert.Equal((40, 140f), (GlobalValue.SavedCash, Find("Rider0").GetComponent<vThirdPersonController>().currentHealth));
        Assert.True(!Shown("ReviveScreen") && level.myTimer < clock);
    }

    [Fact]
    public void VideoRevivesOnlyWhenWatchedAndCancelFails()
    {
        Level(1);
        var rider = Find("Rider0").GetComponent<vThirdPersonController>();
        Do("Popwindows OnPlayerDead", "wait 2.1");
        // A skipped video must not revive, so health stays at 100 and the revive screen stays up.
        Advertisement.nextResult = ShowResult.Skipped;
        Do("Popwindows ReviveWithWatchVideo");
        Assert.True(Shown("ReviveScreen") && rider.currentHealth == 100);
        // nextResult is not set again here, and this second request revives the rider with 80
        // health.
        Do("Popwindows ReviveWithWatchVideo");
        Assert.True(!Shown("ReviveScreen") && rider.currentHealth == 80);
        Do("Popwindows OnPlayerDead", "wait 2.1", "Popwindows CancelRevive", "wait 2.1");
        Assert.True(Shown("Fail"));
    }

    [Fact]
    public void PauseAllButStopsTimeAndResumeSetsItBack()
    {
        GlobalValue.SavedMedals = 2;
        Level(1);
        Do("Popwindows Pause");
        // Pause brings the time scale near zero, and the pause screen shows the saved medal total.
        Assert.True(Shown("Pause") && Time.timeScale < 0.001f && Text("PauseMedals") == "2");
        Do("Popwindows resume");
        Assert.True(!Shown("Pause") && Time.timeScale == 1);
        // Leaving for the menu from the pause screen must also put the time scale back to 1.
        Do("Popwindows Pause", "Popwindows menu");
        Assert.Equal(("MainMenu", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void NextShowsAnAdRecordsTheLevelAndFreesTheAxes()
    {
        Level(1);
        // The Mouse X axis is pushed before "next" to check that leaving resets it to 0.
        // OpenLevels then reads 2, one past the level just played.
        Do("axis Mouse X 1", "Popwindows next");
        Assert.True(Logged("ConsoliAds.ShowInterstitial 1"));
        Assert.Equal(("LevelSelection", 2, 0f), (Scene, PlayerPrefs.GetInt("OpenLevels"), CrossPlatformInputManager.GetAxis("Mouse X")));
    }

    [Fact]
    public void RestartReloadsRateOpensTheStoreAndBackGoesToTheMenu()
    {
        var level = Level(1);
        Do("Popwindows restart");
        // Restart loads the main scene anew, so Popwindows.instance is a new object, and it logs
        // an interstitial numbered 2.
        Assert.True(Scene == "MainScene" && Popwindows.instance != level && Logged("ConsoliAds.ShowInterstitial 2"));
        Do("Popwindows Rate", "Popwindows back");
        Assert.True(Engine.log.Any(line => line.StartsWith("OpenURL ")) && Scene == "MainMenu");
    }

    [Fact]
    public void ToggleCamLocksAndFreesTheCamera()
    {
        Level(1);
        var camera = Find("Camera").GetComponent<vThirdPersonCamera>();
        Do("Popwindows toggleCam true");
        Assert.True(camera.lockCamera);
        Do("Popwindows toggleCam false");
        Assert.False(camera.lockCamera);
    }

    [Fact]
    public void TutorialStepsThroughThenStartsTheClock()
    {
        var level = Level(1, tutorialSeen: false);
        // The first step appears between 0.8 and 2 seconds in, with the overlay image on and the
        // step moved under OverlayPanel.
        Do("wait 0.8");
        Assert.False(Shown("Step1"));
        Do("wait 1.2");
        Assert.True(Shown("Step1") && Find("Overlay").GetComponent<Image>().enabled);
        Assert.Same(Find("OverlayPanel").transform, Find("Step1").transform.parent);
        Assert.Equal("Get close and he gives up.", Text("InstructionText"));
        Do("TutorialManager Next", "wait 2.6");
        Assert.True(Shown("Step2") && Text("InstructionText") == "Tap Run to gallop.");
        // After the second Next, the clock starts and the tutorial hides between 4.4 and 4.6
        // seconds later.
        Do("TutorialManager Next", "wait 4.4");
        Assert.False(level.isTimeRunning);
        Do("wait 0.2");
        Assert.True(!Shown("Tutorial") && level.isTimeRunning);
    }

    [Fact]
    public void FinishMarksTheTutorialSeenSoTheNextLevelStartsAtOnce()
    {
        var level = Level(1, tutorialSeen: false);
        int starts = 0;
        // The listener counts EventGameStart calls, so the test can check that the game starts
        // only once after Finish.
        level.EventGameStart.AddListener(() => starts++);
        Do("TutorialManager Next", "wait 1.6", "TutorialManager Finish", "wait 3.1");
        Assert.True(!Shown("Tutorial") && level.isTimeRunning && GlobalValue.Tutorial == 1);
        Do("wait 2");
        Assert.Equal(1, starts);
        // Going back through the menu without the Level helper uses the Tutorial value that Finish
        // saved, so the clock runs as soon as the level loads.
        Do("Popwindows menu", "MainMenu play LevelSelection", "click LevelButton1", "wait 1.1");
        Assert.True(Popwindows.instance.isTimeRunning);
    }

    [Fact]
    public void AnyTutorialButtonSendsTheFirstBackAndTheSecondToTheFront()
    {
        Level(1, tutorialSeen: false);
        // Pressing the third button still sends the first to sibling index 0 and the second to
        // index 2.
        Do("click TutorialButton3");
        Assert.Equal((0, 2), (Find("TutorialButton1").transform.GetSiblingIndex(), Find("TutorialButton2").transform.GetSiblingIndex()));
    }

    [Fact]
    public void RunButtonGallopsThenTurnsIntoTrot()
    {
        Level(1);
        var horse = Find("Horse").GetComponent<Animal>();
        var button = Find("RunButton");
        // Run makes the horse gallop and turns the same button into Trot, in both name and sprite.
        // Trot drops the horse to Speed2 and restores Run.
        Do("press Run");
        Assert.Equal((true, "Trot", "Trot"), (horse.Speed3, button.GetComponent<ButtonHandler>().Name, button.GetComponent<Image>().sprite.name));
        Do("press Trot");
        Assert.Equal((true, "Run", "Run"), (horse.Speed2, button.GetComponent<ButtonHandler>().Name, button.GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void SavedValuesReadBackWithZeroByDefault()
    {
        // The nine saved values are read in a fixed order so the later check can match them
        // against 1 to 9.
        int[] Saved() => new[] { GlobalValue.SavedCash, GlobalValue.SavedMedals, GlobalValue.Tutorial, GlobalValue.PlayerId,
            GlobalValue.HorseSkin, GlobalValue.HorseSaddle, GlobalValue.HorseMane, GlobalValue.HorseArmor, GlobalValue.Combo };
        Assert.All(Saved(), value => Assert.Equal(0, value));
        // Cash is set through DBManager funds, while the other eight values go through GlobalValue
        // setters.
        DBManager.SetFunds("cash", 1);
        (GlobalValue.SavedMedals, GlobalValue.Tutorial, GlobalValue.PlayerId, GlobalValue.HorseSkin) = (2, 3, 4, 5);
        (GlobalValue.HorseSaddle, GlobalValue.HorseMane, GlobalValue.HorseArmor, GlobalValue.Combo) = (6, 7, 8, 9);
        Assert.Equal(Enumerable.Range(1, 9), Saved());
        // Over 3000 calls the reward button should show about a third of the time; the range 800
        // to 1200 allows for chance.
        Assert.InRange(Enumerable.Range(0, 3000).Count(_ => GlobalValue.isShowRewardButton()), 800, 1200);
    }
}
