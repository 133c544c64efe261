/*
 * Drives the main menu. Awake sets a 60 fps target, starts analytics and the ad SDK, hides the
 * exit and rate panels, and keeps the first instance as the static instance. The button handlers
 * play a click sound, then load scenes, open store pages, switch panels, mute audio or save a
 * steering choice. Pressing Escape goes through ExitWindow.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using MalbersAnimations;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public static MainMenu instance;
	public GameObject MainPanel;

	public GameObject Rate;
	public GameObject Exit;

    public Image imgSoundButton;
    public Sprite spSoundOn, spSoundOff;

	void Awake()
	{
		Application.targetFrameRate = 60;
		GameAnalytics.Initialize();
		GameAnalytics.StartSession();
		ConsoliAds.Instance.initialize(true);
		Exit.SetActive(false);
		Rate.SetActive(false);
		// When instance is already set, Awake returns before forcing landscape orientation and
		// resetting timeScale, and this second object stays alive.
		if (instance == null) {
				instance = this;
			} 
		else {

			return;
		}
		   
			Screen.orientation = ScreenOrientation.Landscape;
			// Time.timeScale is global and survives scene loads, so setting it to 1 undoes any
			// pause left over from an earlier scene.
			Time.timeScale = 1;
	 }
	
	// Use this for initialization
	void Start () {
		
    }

    // Update is called once per frame
    void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			ExitWindow ();
		}
	}

	public void PlayButtonSound(){
		GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
	}

	public void play(string name){
		PlayButtonSound();
		SceneManager.LoadScene(name); 
	}

	public void rateUrl(){
		PlayButtonSound();
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Rate, "Rate", "Yes");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");  
	}

    public void settings()
    {
		Exit.SetActive(false);
		Rate.SetActive(false);
    }

	public void moregames(){
		PlayButtonSound();
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");  
	}

	/// <summary>
	/// This shows the rate panel, not the exit panel. Ratelater then swaps it for the exit panel,
	/// so quitting passes through the rate prompt first and the exit confirmation second.
	/// </summary>
	public void ExitWindow(){
		PlayButtonSound();
		Exit.SetActive (false);
		Rate.SetActive (true);
	}

	public void Exityes(){
		PlayButtonSound();
		GameAnalytics.EndSession();
		Application.Quit ();
	}

	public void ExitNo(){
		PlayButtonSound();
		MainPanel.SetActive (true);
		Exit.SetActive (false);
	}

	public void RateNow(){
		PlayButtonSound();
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Rate, "Rate", "Yes");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
		MainPanel.SetActive (true);
		Rate.SetActive (false);
		Exit.SetActive (false);
	}
	
	public void Ratelater(){
		PlayButtonSound();
		Rate.SetActive (false);
		Exit.SetActive (true);
	}

	public void SettingsWindExit()
	{
        
    }

	public void triggerAudio()
	{
		// Any volume above 0 counts as on. Unmuting always restores full volume 1, not whatever
		// level was set before muting.
		if (AudioListener.volume > 0.0f) {
			AudioListener.volume = 0.0f;
            imgSoundButton.sprite = spSoundOff;
		} else {
			AudioListener.volume = 1.0f;
            imgSoundButton.sprite = spSoundOn;
        }
    }

    public void optTilt()
    {
        // Each of the three steering methods saves its option name (Tilt, Touch or Steer) under
        // optSteering and shows the main panel again.
        PlayerPrefs.SetString("optSteering", "Tilt");
		MainPanel.SetActive(true);
	}

    public void optTouch()
    {
        PlayerPrefs.SetString("optSteering", "Touch");
        MainPanel.SetActive(true);
    }

    public void optSteer()
    {
        PlayerPrefs.SetString("optSteering", "Steer");
        MainPanel.SetActive(true);
    }
}
