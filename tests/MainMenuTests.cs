/*
 * Checks the main menu the game boots into. It covers start-up service calls and screen settings,
 * the back-key rate and exit prompts, and the store links. It also covers sound and steering
 * options, the audio objects kept across scenes, button sounds, the orbiting showcase camera and
 * the post-processing switch. Tests act through scripted lines and judge results by shown objects,
 * saved preferences and the engine log, which some tests clear first so that an entry's position
 * can be checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void StartUpInitialisesServicesAndHidesThePrompts()
    {
        // Booting alone must log the analytics start and the ConsoliAds start with the value True.
        Assert.True(Logged("GameAnalytics.Initialize") && Logged("GameAnalytics.StartSession") && Logged("ConsoliAds.initialize True"));
        Assert.False(Shown("RatePrompt") || Shown("ExitPrompt"));
        Assert.Equal((ScreenOrientation.Landscape, 60), (Screen.orientation, Application.targetFrameRate));
    }

    [Fact]
    public void BackKeyLeadsThroughTheRateAndExitPrompts()
    {
        // Escape opens the rate prompt first; "later" moves on to the exit prompt, and "no"
        // returns to the main panel.
        Do("key Escape");
        Assert.True(Shown("RatePrompt"));
        Do("MainMenu Ratelater");
        Assert.True(Shown("ExitPrompt") && !Shown("RatePrompt"));
        Do("MainMenu ExitNo");
        Assert.True(Shown("MainPanel") && !Shown("ExitPrompt"));
        Do("key Escape", "MainMenu Ratelater", "MainMenu Exityes");
        // Confirming exit ends the analytics session, logs the quit and sets the engine's quit
        // flag.
        Assert.True(Logged("GameAnalytics.EndSession") && Logged("Quit") && Engine.quit);
    }

    [Fact]
    public void RatingAndMoreGamesOpenTheStore()
    {
        Do("key Escape", "MainMenu RateNow");
        Assert.True(Logged("GameAnalytics.NewProgressionEvent Rate Rate Yes") && !Shown("RatePrompt") && !Shown("ExitPrompt"));
        Do("MainMenu rateUrl", "MainMenu moregames");
        // RateNow, rateUrl and moregames open three store links in all but log only two Rate
        // progression events, so one of these calls opens the store without logging one.
        Assert.Equal(3, Engine.log.Count(line => line.StartsWith("OpenURL https://play.google.com/store/apps/")));
        Assert.Equal(2, Engine.log.Count(line => line.StartsWith("GameAnalytics.NewProgressionEvent Rate")));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesAndSwapsItsSprite()
    {
        var button = Find("SoundButton").GetComponent<Image>();
        Do("MainMenu triggerAudio");
        // Each press flips the listener volume between 0 and 1 and swaps the button sprite to
        // match.
        Assert.Equal((0f, "SoundOff"), (AudioListener.volume, button.sprite.name));
        Do("MainMenu triggerAudio");
        Assert.Equal((1f, "SoundOn"), (AudioListener.volume, button.sprite.name));
    }

    [Fact]
    public void SteeringChoiceIsSaved()
    {
        foreach (var choice in new[] { "Tilt", "Touch", "Steer" })
        {
            // Each option writes its own name to optSteering, replacing the previous choice.
            Do("MainMenu opt" + choice);
            Assert.Equal(choice, PlayerPrefs.GetString("optSteering"));
        }
    }

    [Fact]
    public void SettingsClosesThePromptsAndPlayLoadsTheSceneWithTheButtonSound()
    {
        Do("key Escape", "MainMenu settings");
        Assert.False(Shown("RatePrompt") || Shown("ExitPrompt"));
        // The log is cleared so the button sound must be the very first entry once play is
        // pressed.
        Engine.log.Clear();
        Do("MainMenu play LevelSelection");
        Assert.Equal(("PlayOneShot ButtonSound", "LevelSelection"), (Engine.log[0], Scene));
    }

    [Fact]
    public void FirstMusicAndSoundObjectsLiveOnAndASecondRemovesItself()
    {
        // The audio objects are captured before leaving the menu. On return, the same objects must
        // be the only ones of their type.
        var (music, sounds) = (MusicManger.ins, GlobalAudioPlayer.audioPlayer);
        Level(1);
        Do("Popwindows menu");
        Assert.Same(music, Object.FindObjectsOfType<MusicManger>().Single());
        Assert.Same(sounds, Object.FindObjectsOfType<GlobalAudioPlayer>().Single());
    }

    [Fact]
    public void ButtonsPlayButtonSoundAndARevivePlaysRevive()
    {
        GlobalValue.SavedCash = 10;
        Level(1);
        Engine.log.Clear();
        // Pause, resume and death each play the button sound, and a 10 cash revive with exactly 10
        // saved plays the revive sound.
        Do("Popwindows Pause", "Popwindows resume", "Popwindows OnPlayerDead", "wait 2.1", "Popwindows ReviveWithCash 10");
        Assert.Equal(new[] { "ButtonSound", "ButtonSound", "ButtonSound", "Revive" },
            Engine.log.Where(line => line.StartsWith("PlayOneShot")).Select(line => line.Split(' ')[1]));
    }

    [Fact]
    public void ShowcaseCameraOrbitsFasterAndNarrowsWhileDragged()
    {
        var camera = Camera.main;
        var target = Find("Showcase").transform.position;
        float radius = Vector3.Distance(camera.transform.position, target);
        // The idle orbit speed is measured first so the dragged speed can be compared against it.
        Do("axis Mouse X 0", "wait 1");
        float idle = Moved(camera);
        Do("axis Mouse X 1", "wait 2");
        Assert.True(Moved(camera) > 10 * idle);
        // Two seconds of dragging narrow the view to 37 to 38.5, and three seconds after release
        // it widens back to 42.5 to 43.
        Assert.InRange(camera.fieldOfView, 37, 38.5f);
        Do("axis Mouse X 0", "wait 3");
        Assert.InRange(camera.fieldOfView, 42.5f, 43);
        // The orbit keeps its distance from the showcase, checked to three decimal places.
        Assert.Equal(radius, Vector3.Distance(camera.transform.position, target), 3);
    }

    /// <summary>
    /// Measures how far the camera moves during one 0.1 second step.
    /// </summary>
    static float Moved(Camera camera)
    {
        var before = camera.transform.position;
        Do("wait 0.1");
        return Vector3.Distance(before, camera.transform.position);
    }

    [Fact]
    public void PostProcessingButtonSwitchesItsComponentOffThenOn()
    {
        var component = Find("PostProcess").GetComponent<MonoBehaviour>();
        // Each click flips the post-processing component's enabled state.
        Do("click PostFX");
        Assert.False(component.enabled);
        Do("click PostFX");
        Assert.True(component.enabled);
    }
}
