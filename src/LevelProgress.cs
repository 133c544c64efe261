using UnityEngine;

/// <summary>
/// Wins the level once totalenemies equals enemies, or when a horse enters this trigger.
/// </summary>
public class LevelProgress : MonoBehaviour {
	public static int enemies;
	public int totalenemies;
	
	// Use this for initialization
	void Start () {
		// enemies is static, so it is reset here so a count left from an earlier level does not
		// carry over.
		enemies = 0;
	}
	
	// Update is called once per frame
	void LateUpdate () {

		if (totalenemies == enemies) {
			Popwindows.instance.LevelUp ();
			// Disabling stops LevelUp being called again every frame.
			GetComponent<LevelProgress> ().enabled = false;
		}

	}

	// Called by an enemy's death event.
	public void EnemyDefeated () {
		enemies++;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Horse")
		{
			Popwindows.instance.LevelUp ();
		}
	}
}
