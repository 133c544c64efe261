using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level selection; the first instance survives scene loads so that MainScene can report a finished
/// level, and later ones destroy themselves. Level 1 is open from the start, each finished level
/// opens the next.
/// </summary>
public class LevelManger : MonoBehaviour {

	public static LevelManger ins;

	void Awake(){
		if (ins == null) {
			ins = this;
		} else {
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);
	}

	// Keeps the stars for CurrentLevel and opens the level after it.
	public void LevelCompleted(int stars){
		int level = PlayerPrefs.GetInt ("CurrentLevel", 1);
		PlayerPrefs.SetInt ("Stars" + level, stars);
		if (PlayerPrefs.GetInt ("OpenLevels", 1) <= level) {
			PlayerPrefs.SetInt ("OpenLevels", level + 1);
		}
	}

	// Called by the level buttons with their 1-based level number; a level not yet open does nothing.
	public void PlayLevel(int level){
		if (level <= PlayerPrefs.GetInt ("OpenLevels", 1)) {
			PlayerPrefs.SetInt ("CurrentLevel", level);
			SceneManager.LoadScene ("Loading");
		}
	}
}
