/*
 * Runs one gameplay level. On load it activates the level chosen by argu, places the selected
 * player and the horse, and points the minimap and camera at the player. argu comes from the saved
 * "CurrentLevel" unless customLevelNo is set. Update refreshes the medal and cash display every
 * frame, but counts the timer down only after StartGame sets isTimeRunning, either from Start or
 * later from the tutorial. LevelUp, LevelFail and OnPlayerDead share the IsCompleted flag, which
 * halts the timer and blocks further outcomes; each outcome shows the fade and then raises its
 * UnityEvent, and a revive clears the flag so play resumes.
 */
using System.Collections;
using GameAnalyticsSDK;
using Invector.vCamera;
using Invector.vCharacterController;
using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

public class Popwindows : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; the tutorial reaches StartGame through it.
    /// </summary>
    public static Popwindows instance;

    [Space(10)] [Header("Canvases Ref")] [Space(10)]
    public GameObject cnvsUI;

    public GameObject cnvsStats;
    public GameObject cnvsSuccess;
    public GameObject cnvsFail;
    public GameObject cnvsPause;
    public GameObject cnvsRate;
    public GameObject cnvsRevive;
    public GameObject cnvsTutorial;

    [Space(10)] [Header("Text Ref")] [Space(10)]
    public TextMeshProUGUI txtMedals;

    public TextMeshProUGUI txtCash;
    public TextMeshProUGUI txtTimer;
    public TextMeshProUGUI txtLevelUpMedals;
    public TextMeshProUGUI txtLevelUpCash;
    public TextMeshProUGUI txtFailMedals;
    public TextMeshProUGUI txtFailCash;
    public TextMeshProUGUI txtPauseMedals;
    public TextMeshProUGUI txtPauseCash;

    [Space(10)] [Header("Variables")] [Space(10)]
    public bool customLevelNo;

    /// <summary>
    /// True once the level ends in success, failure or death; it stops the timer and blocks other
    /// outcomes until a revive clears it.
    /// </summary>
    public bool IsCompleted { set; get; }
    public bool isTimeRunning { get; set; }

    /// <summary>
    /// One-based level number, so level 3 uses Levels[2].
    /// </summary>
    public int argu;

    private int _totalMedals;
    private int _totalCash;
    private int playerIndex;

    /// <summary>
    /// Seconds left in the level; ScoreCounter also reads it to pick the reward.
    /// </summary>
    public float myTimer;

    [System.Serializable]
    public class Level
    {
        public GameObject item;
        public Transform playerPos;
        public Transform horsePos;
    }

    [Space(10)] [Header("Levels & Players")] [Space(10)]
    public Level[] Levels;

    public GameObject[] players;
    public GameObject Horse;

    [Space(10)] [Header("Others")] [Space(10)]
    public GameObject fadeIn;

    public GameObject vMainCam;
    public GameObject reviveParticle;
    public bl_MiniMap map;
    public AnimationClip clip;

    private GameObject selectedPlayer;

    [Space(10)] [Header("Events")] [Space(10)]
    public UnityEvent EventGameStart;

    public UnityEvent EventGamePause;
    public UnityEvent EventGameResume;
    public UnityEvent EventGameOver;
    public UnityEvent EventLevelUp;
    public UnityEvent EventPlayerDead;
    public UnityEvent EventPlayerRevive;

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (customLevelNo == false)
        {
            argu = PlayerPrefs.GetInt("CurrentLevel", 0);
        }

        // Only the chosen level's item is activated. playerPos and horsePos are optional, and when
        // unset the player and horse keep their scene positions.
        Levels[argu - 1].item.SetActive(true);


        playerIndex = GlobalValue.PlayerId;
        selectedPlayer = players[playerIndex];


        if (Levels[argu - 1].playerPos)
        {
            selectedPlayer.transform.position = Levels[argu - 1].playerPos.position;
            selectedPlayer.transform.rotation = Levels[argu - 1].playerPos.rotation;
        }

        if (Levels[argu - 1].horsePos)
        {
            Horse.transform.position = Levels[argu - 1].horsePos.position;
            Horse.transform.rotation = Levels[argu - 1].horsePos.rotation;
        }

        // The player is activated only after being moved, then becomes the minimap and
        // third-person camera target.
        selectedPlayer.SetActive(true);
        map.m_Target = selectedPlayer;
        vMainCam.GetComponent<vThirdPersonCamera>().target = selectedPlayer.transform;
    }

    void Start()
    {
        // Pause leaves timeScale near zero, and the menu, back and restart buttons load scenes
        // without restoring it, so normal speed is set here.
        Time.timeScale = 1;
        // A fresh limit between 220 and 280 seconds is drawn on every load.
        myTimer = Random.Range(220f, 280f);

        Horse.SetActive(true);

        // While the tutorial is unseen, its canvas shows and the timer stays stopped until the
        // tutorial calls StartGame.
        if (GlobalValue.Tutorial == 0)
        {
            cnvsTutorial.SetActive(true);
        }
        else
        {
            StartGame();
        }

        // Every third level (3, 6, 9, ...) shows the rate prompt and, unless "no_ads" was bought,
        // an interstitial.
        if (argu % 3 == 0)
        {
            cnvsRate.SetActive(true);

            if (!DBManager.isPurchased("no_ads"))
            {
                ConsoliAds.Instance.ShowInterstitial(0);
            }
        }
    }

    void Update()
    {
        // Totals are read from GlobalValue each frame, so the display stays current after the
        // level ends; ReviveWithCash checks this _totalCash.
        _totalMedals = GetMedals();
        _totalCash = GetCash();

        txtMedals.text = _totalMedals.ToString();
        txtCash.text = _totalCash.ToString();

        if (IsCompleted || !isTimeRunning)
        {
            return;
        }

        // When time runs out the level fails, and the timer is clamped to zero so the display
        // reads 00:00. LevelFail sets IsCompleted, so this branch runs once.
        if (myTimer > 0)
        {
            ConvertTimer();
            myTimer -= Time.deltaTime;
        }
        else if (myTimer <= 0)
        {
            LevelFail();
            myTimer = 0;
            ConvertTimer();
        }
    }


    public void StartGame()
    {
        EventGameStart.Invoke();
        isTimeRunning = true;
    }

    public void ConvertTimer()
    {
        // Example: 125.7 s gives Floor(2.095) = 2 and Floor(5.7) = 5, shown as "02:05".
        string minutes = Mathf.Floor(myTimer / 60).ToString("00");
        string seconds = Mathf.Floor(myTimer % 60).ToString("00");

        txtTimer.text = minutes + ":" + seconds;
    }

    public void PlayButtonSound()
    {
        GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
    }

    public void PlaySoundSfx(string name)
    {
        GlobalAudioPlayer.PlaySFX(name);
    }

    public void LevelUp()
    {
        print("Level Up");

        // Skipped if an outcome already happened or the fail screen is up. Rewards are added
        // before the analytics event, so the reported cash includes them.
        if (!IsCompleted && !cnvsFail.activeInHierarchy)
        {
            ScoreCounter();

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Levels", "Level" + argu,
                "score " + GlobalValue.SavedCash);

            txtLevelUpMedals.text = GetMedals().ToString();
            txtLevelUpCash.text = GetCash().ToString();


            StartCoroutine(FadeInOut(EventLevelUp));

            IsCompleted = true;
        }
    }

    public void LevelFail()
    {
        // Mirrors LevelUp: skipped if already completed or the success screen is up.
        if (!IsCompleted && !cnvsSuccess.activeInHierarchy)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Levels", "Level" + argu,
                "score " + GlobalValue.SavedCash);

            txtFailMedals.text = GetMedals().ToString();
            txtFailCash.text = GetCash().ToString();
            IsCompleted = true;
            StartCoroutine(FadeInOut(EventGameOver));
        }
    }

    public void OnPlayerDead()
    {
        print("OnPlayerDead");
        // Marks the level over, so the timer halts while the death fade and event run; a revive
        // clears the flag again.
        if (!IsCompleted && !cnvsFail.activeInHierarchy)
        {
            IsCompleted = true;
            StartCoroutine(FadeInOut(EventPlayerDead));
        }
    }

    public void OnPlayerRevive()
    {
        print("OnPlayerDead");
        IsCompleted = false;
        EventPlayerRevive.Invoke();
    }

    public void CancelRevive()
    {
        print("Cancel Revive");
        // The flag is cleared first, because LevelFail does nothing while IsCompleted is still
        // true from the death.
        IsCompleted = false;
        LevelFail();
    }

    public void ReviveWithCash(int CashToRevive)
    {
        PlayButtonSound();

        // Cash is spent only when enough is held; otherwise nothing happens. A cash revive
        // restores 70% of max health, a video revive 40%.
        if (_totalCash >= CashToRevive)
        {
            GlobalValue.SavedCash -= CashToRevive;
            Revive(70f);
        }
    }

    public void ReviveWithWatchVideo()
    {
        PlayButtonSound();

        ShowAd("rewardedVideo");
    }

    public void ifVideoWatched()
    {
        Revive(40f);
    }

    // Revive
    private void Revive(float percentage)
    {
        GlobalAudioPlayer.PlaySFX("Revive");
        // The particle copy is destroyed after 3 seconds.
        Destroy(Instantiate(reviveParticle, selectedPlayer.transform.position, reviveParticle.transform.rotation), 3f);

        float playerHealth = selectedPlayer.GetComponent<vThirdPersonController>().maxHealth;
        // Example: maxHealth 200 at 70 percent gives 140 current health.
        float revivePer = (playerHealth * percentage) / 100;
        selectedPlayer.GetComponent<vThirdPersonController>().currentHealth = revivePer;

        OnPlayerRevive();
    }


    /// <summary>
    /// The fade object stays visible for the clip length plus one second, then hides before the
    /// event fires. The wait uses scaled time, so it stalls while paused.
    /// </summary>
    IEnumerator FadeInOut(UnityEvent evnt)
    {
        fadeIn.SetActive(true);
        yield return new WaitForSeconds(clip.length + 1f);
        fadeIn.SetActive(false);
        evnt.Invoke();
    }

    public void toggleCam(bool isCameraLocked)
    {
        vMainCam.GetComponent<vThirdPersonCamera>().lockCamera = isCameraLocked;
    }

    public void menu()
    {
        PlayButtonSound();
        SceneManager.LoadScene("MainMenu");
        fadeIn.SetActive(true);
    }

    public void next()
    {
        PlayButtonSound();

        if (!DBManager.isPurchased("no_ads"))
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

        MarkLevelCompleted();
        fadeIn.SetActive(true);
    }


    public void Pause()
    {
        PlayButtonSound();


        txtPauseMedals.text = GetMedals().ToString();
        txtPauseCash.text = GetCash().ToString();


        EventGamePause.Invoke();
        // Time is slowed almost to zero rather than stopped; resume sets it back to 1.
        Time.timeScale = 0.00001f;
    }

    public void back()
    {
        PlayButtonSound();
        SceneManager.LoadScene("MainMenu");
    }

    public void restart()
    {
        PlayButtonSound();

        if (!DBManager.isPurchased("no_ads"))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Rate()
    {
        PlayButtonSound();

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Rate, "Rate", "Yes");

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.police.chase.horse");
    }

    public void resume()
    {
        PlayButtonSound();

        Time.timeScale = 1;
        EventGameResume.Invoke();
    }

    private void MarkLevelCompleted()
    {
        // Records the level as completed with the value 3, unregisters four virtual input axes,
        // then opens level selection.
        LevelManger.ins.LevelCompleted(3);
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Horizontal");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Vertical");

        SceneManager.LoadScene("LevelSelection");
    }

    public int GetMedals()
    {
        return GlobalValue.SavedMedals;
    }

    public int GetCash()
    {
        return GlobalValue.SavedCash;
    }

    public void ScoreCounter()
    {
        // Reward tiers by seconds left: above 150 gives 3 medals and 150 cash, above 100 gives 2
        // and 100, above 50 gives 1 and 50, and 50 or less gives nothing. Example: 120 s left
        // earns 2 medals and 100 cash.
        if (myTimer > 150)
        {
            GlobalValue.SavedMedals += 3;
            GlobalValue.SavedCash += 150;
        }
        else if (myTimer > 100)
        {
            GlobalValue.SavedMedals += 2;
            GlobalValue.SavedCash += 100;
        }
        else if (myTimer > 50)
        {
            GlobalValue.SavedMedals += 1;
            GlobalValue.SavedCash += 50;
        }
    }

    public void ShowAd(string zone = "rewardedVideo")
    {
        var options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;

        // If no ad is ready for the zone, nothing is shown and no revive follows.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    private void AdCallbackHandler(ShowResult result)
    {
        // Only a finished ad revives the player; skipped or failed ads are just logged.
        switch (result)
        {
            case ShowResult.Finished:

                ifVideoWatched();

                break;

            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;

            case ShowResult.Failed:
                Debug.Log("Ad failed");

                break;
        }
    }
}
