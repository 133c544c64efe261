// The start: a short host that does Unity's part for the game. It lays out, in code, the four
// scenes the scripts name (placeholder sprites, clips and animation clip stand for the art), loads
// MainMenu, runs frames at 60 per second and feeds the scenes typed input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Invector.vCamera;
using Invector.vCharacterController;
using Invector.vCharacterController.AI;
using MalbersAnimations;
using MalbersAnimations.HAP;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Seconds per frame. "wait 2" runs Math.Round(2 / Frame) = 120 frames. Each Step multiplies
    /// this by Time.timeScale, so at a time scale of 0 frames still run but game time stands still.
    /// </summary>
    const float Frame = 1 / 60f;

    public static void Main()
    {
        Boot();
        // The loop stops once a command sets Engine.quit (Application.Quit does so) or input ends
        // and ReadLine gives null. Quit is tested first, so no further line is read after a quit.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                // A failed command only prints its message and the run goes on. Do threw before
                // reaching its Engine.Step, so that command runs no frame.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>A new start: nothing saved, MainMenu loaded.</summary>
    public static void Boot()
    {
        // Reset also empties PlayerPrefs, so each Boot starts with only level 1 open and no funds
        // saved.
        Engine.Reset();
        Engine.buildOrder = new[] { "MainMenu", "LevelSelection", "Loading", "MainScene" };
        // This must be set before the first Step, which hands each pending scene name to this
        // loader.
        Engine.sceneLoader = Lay;
        // This only marks MainMenu as pending. The Step below destroys what is left, calls Lay,
        // then runs Awake and Start on the new objects, so after Boot the menu has started but has
        // seen no Update.
        SceneManager.LoadScene("MainMenu");
        Engine.Step(Frame);
    }

    /// <summary>Carries out one typed command, then runs a frame.</summary>
    public static void Do(string line)
    {
        // Empty entries are dropped, so extra spaces between words do no harm.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs no frame.
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait":
                // Example: "wait 0.5" runs 30 frames. The loop ends early on a quit, and the
                // return skips the extra frame the other commands get.
                for (int n = (int)Math.Round(Number(w[1]) / Frame); n > 0 && !Engine.quit; n--) Engine.Step(Frame);
                return;
            case "show":
                // Only objects active in the hierarchy are listed, so hidden screens and their
                // texts don't appear. Like "wait", this runs no frame.
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                foreach (var g in Object.FindObjectsOfType<GameObject>())
                    Console.WriteLine("  " + g.name + (g.GetComponent<TextMeshProUGUI>() is { } text ? ": " + text.text : ""));
                return;
            case "key":
                // The release is stamped for the next frame count, and the Step at the end of Do
                // runs that frame, so GetKeyUp is true in exactly that frame's Update. Enum.Parse
                // throws on a name KeyCode lacks.
                Input.ReleaseKey(Enum.Parse<KeyCode>(w[1]));
                break;
            case "press":
                // First throws when no active ButtonHandler has that Name, and the error line
                // shows instead. As with keys, the press reads as down only in the frame run
                // below.
                Object.FindObjectsOfType<ButtonHandler>().First(b => b.Name == w[1]).SetDownState();
                break;
            case "axis":
                // The axis name is every word between the command and the last one, so "axis Mouse
                // X 0.5" sets axis "Mouse X" to 0.5. The value stays until it is set again.
                CrossPlatformInputManager.SetAxisValue(string.Join(" ", w[1..^1]), Number(w[^1]));
                break;
            case "click":
                // This runs the button's listeners directly. If the object has no Button,
                // GetComponent gives null and the call throws.
                Find(w[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "move":
                Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                break;
            case "enter":
            case "exit":
                // The message goes to every script on the first object, private handlers included,
                // with the second object's Collider as the argument. Scripts without that method
                // are passed over.
                Find(w[1]).SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(w[2]).GetComponent<Collider>());
                break;
            default:
                // Any other first word names an active object, the second a method on one of its
                // scripts, and the optional third that method's argument.
                Call(Find(w[0]), w[1], w.Length > 2 ? w[2] : null);
                break;
        }
        // Every command that gets here runs exactly one frame, so the scene loads it asked for and
        // the presses or releases it stamped take effect before the next line is read.
        Engine.Step(Frame);
    }

    /// <summary>
    /// Invariant culture makes a dot the decimal mark whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only objects active in the hierarchy are found, and the first of several with one name wins.
    /// A miss throws with the name instead of returning null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>A click on a button wired to a public method of a script on the object.</summary>
    static void Call(GameObject target, string method, string arg)
    {
        // Scripts are tried in the order they were added. The first whose type has a public method
        // of that name is called, and the rest are skipped.
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var m = script.GetType().GetMethod(method);
            if (m == null) continue;
            var p = m.GetParameters();
            // Only the first parameter gets a value: the typed word converted to that parameter's
            // type, e.g. "3" becomes the int 3. A method without parameters is called with no
            // arguments.
            var args = p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
            // DoNotWrapExceptions lets the method's own exception reach Main, so the error line
            // shows that exception's message rather than a reflection wrapper's.
            m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            return;
        }
        throw new ArgumentException(target.name + " has no " + method);
    }

    /// <summary>
    /// The object joins the engine's list at once. Its scripts get Awake and Start only at the
    /// engine's next wake pass, and only once the object is active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// This returns a new event whose one listener shows or hides the screen. MainScene wires
    /// Popwindows' events to its screens this way.
    /// </summary>
    static UnityEvent Showing(GameObject screen, bool shown)
    {
        var e = new UnityEvent();
        e.AddListener(() => screen.SetActive(shown));
        return e;
    }

    /// <summary>
    /// Engine.Step calls this after destroying the objects not kept across loads. A scene name not
    /// listed here lays out nothing.
    /// </summary>
    static void Lay(string scene)
    {
        switch (scene)
        {
            case "MainMenu":
                var menu = Add<MainMenu>("MainMenu");
                menu.MainPanel = Make("MainPanel");
                menu.Rate = Make("RatePrompt");
                menu.Exit = Make("ExitPrompt");
                menu.imgSoundButton = Add<Image>("SoundButton", menu.MainPanel);
                menu.spSoundOn = new Sprite { name = "SoundOn" };
                menu.spSoundOff = new Sprite { name = "SoundOff" };
                Add<AudioSource>("Music").gameObject.AddComponent<MusicManger>();
                // Each MainMenu load makes another Sounds object. The GlobalAudioPlayer from the
                // first load survives, so each new one destroys itself in Awake and the first
                // one's clips stay in use.
                var sounds = Add<AudioSource>("Sounds").gameObject.AddComponent<GlobalAudioPlayer>();
                sounds.clips = new[] { new AudioClip { name = "ButtonSound" }, new AudioClip { name = "Revive" } };
                var camera = Add<Camera>("Camera");
                // The tag lets Camera.main find this camera.
                camera.gameObject.tag = "MainCamera";
                camera.transform.position = new Vector3(0, 2, -10);
                camera.gameObject.AddComponent<RotateController>().target = Make("Showcase").transform;
                Add<Button>("PostFX").gameObject.AddComponent<TogglePostProcessing>().component = Add<MonoBehaviour>("PostProcess");
                break;
            case "LevelSelection":
                // As with the sounds, a second visit makes a LevelManger that destroys itself. The
                // buttons call LevelManger.ins, which is the one kept.
                Add<LevelManger>("LevelManger");
                for (int i = 1; i <= 3; i++)
                {
                    // Each pass needs its own copy: a lambda would otherwise capture the one loop
                    // variable, and every button would ask for level 4.
                    int level = i;
                    // PlayLevel does nothing for a level above OpenLevels, which starts at 1, so
                    // at first only LevelButton1 loads a scene.
                    Add<Button>("LevelButton" + level).onClick.AddListener(() => LevelManger.ins.PlayLevel(level));
                }
                break;
            case "Loading":
                Add<Loading>("Loading").hint = new GameObject[0];
                break;
            case "MainScene":
                MainScene();
                break;
        }
    }

    static void MainScene()
    {
        var pw = Add<Popwindows>("Popwindows");
        pw.cnvsUI = Make("UI");
        pw.cnvsStats = Make("Stats", pw.cnvsUI);
        pw.txtMedals = Add<TextMeshProUGUI>("Medals", pw.cnvsStats);
        pw.txtCash = Add<TextMeshProUGUI>("Cash", pw.cnvsStats);
        pw.txtTimer = Add<TextMeshProUGUI>("Timer", pw.cnvsStats);
        // The result screens start inactive. Until an event shows them, their scripts don't wake
        // and neither they nor their texts can be found or listed.
        pw.cnvsSuccess = Make("Success", null, false);
        pw.txtLevelUpMedals = Add<TextMeshProUGUI>("LevelUpMedals", pw.cnvsSuccess);
        pw.txtLevelUpCash = Add<TextMeshProUGUI>("LevelUpCash", pw.cnvsSuccess);
        pw.cnvsFail = Make("Fail", null, false);
        pw.txtFailMedals = Add<TextMeshProUGUI>("FailMedals", pw.cnvsFail);
        pw.txtFailCash = Add<TextMeshProUGUI>("FailCash", pw.cnvsFail);
        pw.cnvsPause = Make("Pause", null, false);
        pw.txtPauseMedals = Add<TextMeshProUGUI>("PauseMedals", pw.cnvsPause);
        pw.txtPauseCash = Add<TextMeshProUGUI>("PauseCash", pw.cnvsPause);
        pw.cnvsRate = Make("RatePrompt", null, false);
        pw.cnvsRevive = Make("ReviveScreen", null, false);
        pw.cnvsTutorial = Make("Tutorial", null, false);

        // Level 1 and 3: a suspect that gives up; level 2: a fighter, counted by its LevelProgress.
        pw.Levels = new Popwindows.Level[3];
        for (int i = 1; i <= 3; i++)
        {
            // Each level's objects hang under an inactive item, so none of them wakes or can be
            // found until that item is switched on.
            var item = Make("Level" + i, null, false);
            var level = pw.Levels[i - 1] = new Popwindows.Level { item = item, playerPos = Make("Spawn" + i, item).transform, horsePos = Make("HorseSpawn" + i, item).transform };
            // The rider spawns at z 5 and the horse at (2, 0, 5). The suspect below starts 45
            // units ahead at z 50, and its goal lies at z 100.
            level.playerPos.position = new Vector3(0, 0, 5);
            level.horsePos.position = new Vector3(2, 0, 5);
            // The objects are named Suspect1, Fighter and Suspect3, and only the level 2 one
            // fights.
            var suspect = Add<flee>(i == 2 ? "Fighter" : "Suspect" + i, item);
            suspect.IsFight = i == 2;
            suspect.transform.position = new Vector3(0, 0, 50);
            suspect.Pos = Make("Goal" + i, item).transform;
            suspect.Pos.position = new Vector3(0, 0, 100);
            suspect.gameObject.AddComponent<Animator>();
            suspect.gameObject.AddComponent<NavMeshAgent>();
            suspect.gameObject.AddComponent<Collider>();
            // The fighter's AI starts disabled, and a disabled script gets no Start or Update
            // until it is enabled.
            if (suspect.IsFight) suspect.gameObject.AddComponent<v_AIController>().enabled = false;
            Add<Collider>("Destination" + i, item).gameObject.tag = "Destination";
            Add<Collider>("Finish" + i, item).gameObject.AddComponent<LevelProgress>().totalenemies = 1;
        }

        pw.players = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // There are two riders, both inactive. Only maxHealth is raised to 200; currentHealth
            // keeps its field default.
            var rider = Add<vThirdPersonController>("Rider" + i, null, false);
            rider.maxHealth = 200;
            rider.gameObject.AddComponent<Rider3rdPerson>();
            rider.gameObject.AddComponent<Collider>();
            pw.players[i] = rider.gameObject;
        }
        pw.Horse = Add<Animal>("Horse", null, false).gameObject;
        pw.Horse.tag = "Horse";
        pw.Horse.AddComponent<Collider>();
        pw.vMainCam = Add<Camera>("Camera").gameObject;
        pw.vMainCam.tag = "MainCamera";
        pw.vMainCam.AddComponent<vThirdPersonCamera>();
        pw.map = Add<bl_MiniMap>("MiniMap");
        pw.fadeIn = Make("Fade", null, false);
        pw.reviveParticle = Make("ReviveParticle");
        pw.clip = new AnimationClip { name = "Fade", length = 1 };
        // This event has no listeners, so invoking it does nothing.
        pw.EventGameStart = new UnityEvent();
        pw.EventLevelUp = Showing(pw.cnvsSuccess, true);
        pw.EventGameOver = Showing(pw.cnvsFail, true);
        // Dying shows the revive screen and reviving hides it. Pausing and resuming do the same
        // for the pause screen.
        pw.EventPlayerDead = Showing(pw.cnvsRevive, true);
        pw.EventPlayerRevive = Showing(pw.cnvsRevive, false);
        pw.EventGamePause = Showing(pw.cnvsPause, true);
        pw.EventGameResume = Showing(pw.cnvsPause, false);

        var canvas = pw.cnvsTutorial;
        // The tutorial objects sit under the inactive Tutorial canvas, so none of them wakes
        // before that canvas is shown.
        var manager = Add<TutorialManager>("TutorialManager", canvas);
        manager.pnlIns = Make("Instructions", canvas, false);
        manager.txtIns = Add<TextMeshProUGUI>("InstructionText", manager.pnlIns);
        manager.imgOverlay = Make("Overlay", canvas);
        manager.imgOverlay.AddComponent<Image>().enabled = false;
        manager.pnlOverlay = Make("OverlayPanel", canvas);
        // There are two steps, each hidden at first. The first has two instruction lines and the
        // second one, both with 1-second delays.
        manager.tutorial = new[]
        {
            new TutorialManager.Tutorial { UiElement = Make("Step1", canvas, false), instructions = new[] { "Ride after the suspect.", "Get close and he gives up." }, uiDelay = 1, insDelay = 1 },
            new TutorialManager.Tutorial { UiElement = Make("Step2", canvas, false), instructions = new[] { "Tap Run to gallop." }, uiDelay = 1, insDelay = 1 },
        };
        var buttons = Add<tutorial>("TutorialButtons", canvas);
        // The buttons are added in the order 3, 2, 1, so their sibling indexes under
        // TutorialButtons are btn3 0, btn2 1 and btn1 2.
        buttons.btn3 = Add<Button>("TutorialButton3", buttons.gameObject);
        buttons.btn2 = Add<Button>("TutorialButton2", buttons.gameObject);
        buttons.btn1 = Add<Button>("TutorialButton1", buttons.gameObject);

        var run = Add<ButtonHandler>("RunButton", pw.cnvsUI);
        // This Name is what "press Run" matches and what reads as down afterwards.
        run.Name = "Run";
        var runTrot = run.gameObject.AddComponent<RunTrotHandler>();
        // RunTrotHandler gets the button's own Image along with both sprites.
        runTrot.imgButton = run.gameObject.AddComponent<Image>();
        runTrot.spRun = new Sprite { name = "Run" };
        runTrot.spTrot = new Sprite { name = "Trot" };
    }
}
