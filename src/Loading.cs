/*
 * Shows the loading screen for one second, then loads the scene named MainScene with the older
 * Application.LoadLevel call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour {

    public GameObject[] hint;

	// Use this for initialization
	void Start () {
        StartCoroutine(wait());
	}
	
    private IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("MainScene");
    }
}
