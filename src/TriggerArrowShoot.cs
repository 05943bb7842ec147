/*
 * On player entry, points the upper camera at this trigger, fires the arrow animation, stops
 * player input and starts the upper death after 0.5 s.
 */
using UnityEngine;

public class TriggerArrowShoot : MonoBehaviour {
	
	public CameraFollow upperCam;
	
	public Animator arrowAnim;
	
	public GameController gameController;
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			upperCam.target = transform;
			arrowAnim.SetTrigger("Shoot");
			gameController.DisableCharacterMovement();
			StartCoroutine(gameController.PlayerUpperDie(0.5f));
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
