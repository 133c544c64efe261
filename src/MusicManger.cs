/*
 * Keeps a single persistent music object: the first instance survives scene loads and caches its
 * AudioSource, and later duplicates destroy themselves.
 */
using UnityEngine;

public class MusicManger : MonoBehaviour {

	public static MusicManger ins;

	private AudioSource audio;

	void Awake(){
		if (ins == null) {
			ins = this;
		} else {
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);
		audio = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
