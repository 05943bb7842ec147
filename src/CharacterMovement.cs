/*
 * Moves the player along its local x with a CharacterController and pins it to z = 0, but only
 * once allowMovement is set, which Start clears.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {
	
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	
	public bool allowMovement;

	private Vector3 moveDirection = Vector3.zero;
	
	private Animator myAnim;
	
	private CharacterController controller;
	
	private float horizontal;
	
	private float vertical;
	
	void Start () {
		myAnim = transform.GetChild(0).gameObject.GetComponent<Animator>();
		controller = GetComponent<CharacterController>();
		allowMovement = false;
	}
	
	void Update() {
		if(allowMovement == true) {
			// Input is read only while grounded, so in the air the horizontal velocity and facing
			// keep their last values.
			if (controller.isGrounded) {
				horizontal = Input.GetAxis("Horizontal");
				vertical = Input.GetAxis("Vertical");
				
				moveDirection = new Vector3(horizontal, 0.0f, 0.0f);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;
				if (Input.GetButton("Jump"))
					moveDirection.y = jumpSpeed;
			}
			// Gravity builds up in y each frame: a jumpSpeed of 8 against a gravity of 20 peaks
			// after 0.4 s.
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
			transform.position = new Vector3(transform.position.x, transform.position.y, 0.0F);

			
			myAnim.SetFloat("speed", Mathf.Abs(horizontal));
			if(horizontal > 0.1) {
				// A time of 0 snaps the first child's facing at once rather than tweening it.
				iTween.RotateTo(transform.GetChild(0).gameObject, new Vector3(0,270,0), 0);
			}
			
			else if(horizontal < -0.1) {
				iTween.RotateTo(transform.GetChild(0).gameObject, new Vector3(0,90,0), 0);
			}
		}
	}
}
