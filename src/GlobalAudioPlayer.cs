using UnityEngine;

/// <summary>
/// Persistent sound effects object; the first instance survives scene loads and later ones destroy
/// themselves. It plays its named clips through its AudioSource.
/// </summary>
public class GlobalAudioPlayer : MonoBehaviour {

	public static GlobalAudioPlayer audioPlayer;

	public AudioClip[] clips;

	private AudioSource audio;

	void Awake(){
		if (audioPlayer == null) {
			audioPlayer = this;
		} else {
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);
		audio = gameObject.GetComponent<AudioSource>();
	}

	public void playSFX(string name){
		foreach (AudioClip clip in clips) {
			if (clip.name == name) {
				audio.PlayOneShot (clip);
			}
		}
	}

	public static void PlaySFX(string name){
		audioPlayer.playSFX (name);
	}
}
