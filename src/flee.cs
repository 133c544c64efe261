/*
 * Controls an NPC that reacts to the rider. Within 5 units, a fighting NPC enables its parent's AI
 * controller and disables this script, while a non-fighting one stops, plays HandsUp and triggers
 * level up. When a horse enters its trigger, the NPC runs to Pos, and reaching a Destination
 * trigger fails the level.
 */
using UnityEngine;
using MalbersAnimations.HAP;
using UnityEngine.AI;
using Invector.vCharacterController.AI;

public class flee : MonoBehaviour {
	
	public Transform player;
	private Animator anim;
	private NavMeshAgent agent;
    public Transform Pos;
    public bool IsFight;
    private bool trig;
	
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator> ();
		agent = gameObject.GetComponent<NavMeshAgent> ();
		// At start, the inspector value of player is replaced by the first Rider3rdPerson found in
		// the scene.
		player = FindObjectOfType<Rider3rdPerson> ().transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {

		float distance = Vector3.Distance (transform.position, player.position);
		// The trig flag limits each close-range outcome to a single firing, so level up is not
		// called again on every frame.
		if (distance < 5&& IsFight && !trig) {
			
			print ("Trigger");
			GetComponentInParent<v_AIController>().enabled = true;
			gameObject.GetComponentInParent<flee> ().enabled = false;
            trig = true;
		}

        if (distance < 5 && !IsFight && !trig)
        {
            print("LevelUp");
            anim.SetFloat("InputVertical", 0f);
            anim.SetFloat("InputMagnitude", 0f);
            agent.speed = 0;
            anim.SetTrigger("HandsUp");
            Popwindows.instance.LevelUp();
            trig = true;
        }
    }

	void OnTriggerEnter(Collider col)
	{
		// Fleeing only starts before a close-range outcome. The Destination check below has no
		// trig guard.
		if(col.gameObject.tag == "Horse" && !trig)
		{
			anim.SetFloat ("InputVertical", 1.5f);
			anim.SetFloat ("InputMagnitude", 1.5f);
			agent.speed = 4;
			agent.SetDestination(Pos.position);
		}

		if (col.gameObject.tag == "Destination") {
			anim.SetFloat ("InputVertical", 0f);
			anim.SetFloat ("InputMagnitude", 0f);
			agent.speed = 0;
			print ("LevelFail");
			Popwindows.instance.LevelFail ();
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Horse")
		{
			anim.SetFloat ("InputVertical", 0f);
			anim.SetFloat ("InputMagnitude", 0f);
			agent.speed = 0;
		}
	}
}
