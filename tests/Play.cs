using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew in MainMenu and drives the host's scenes as a player would.</summary>
public abstract class Play
{
    protected Play() => Host.Boot();

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string Text(string name) => Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;
    protected static bool Logged(string line) => Engine.log.Contains(line);
    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>From the menu into a level that the saved progress has opened.</summary>
    protected static Popwindows Level(int level, bool tutorialSeen = true)
    {
        GlobalValue.Tutorial = tutorialSeen ? 1 : 0;
        PlayerPrefs.SetInt("OpenLevels", level);
        Do("MainMenu play LevelSelection", "click LevelButton" + level, "wait 1.1");
        return Popwindows.instance;
    }
}
