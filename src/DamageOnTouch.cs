/*
 * On player contact, starts the lower death and slides the player 50 units along its own -z over
 * 10 s.
 */
using UnityEngine;

public class DamageOnTouch : MonoBehaviour {
	
	public GameController gameController;

	void OnTriggerEnter (Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			StartCoroutine(gameController.PlayerLowerDie(0));
			iTween.MoveBy(other.gameObject, iTween.Hash("amount", new Vector3(0,0,-50), "time", 10.0F, "easetype", "linear"));
		}
	}
}
