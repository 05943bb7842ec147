/*
 * While a Player-tagged collider stays in this trigger, its horizontal position across the trigger
 * decides how the screen is split between the upper and lower cameras. Entering the trigger
 * enables the lower player's movement and, in show mode, may first move that player to the upper
 * player's x and y.
 */
using UnityEngine;

public class CameraChanger : MonoBehaviour {
    public Camera camUpper;
    public Camera camLower;
    public Transform playerUpper;
    public Transform playerLower;
    public bool showLowerCamera = true;

    private Rect camUpperRect;
    private Rect camLowerRect;

    private Vector2 camUpperPosition;
    private Vector2 camUpperSize;

    /// <summary>
    /// Never assigned, so it stays (0,0) and the lower viewport sits at the bottom-left.
    /// </summary>
    private Vector2 camLowerPosition;
    private Vector2 camLowerSize;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Player")) {
            if(showLowerCamera && playerUpper.position.x < transform.position.x) {
                playerLower.position = new Vector3(playerUpper.position.x, playerUpper.position.y, playerLower.position.z);
            }
            playerLower.gameObject.GetComponent<CharacterMovement>().allowMovement = true;
        }
    }

    void OnTriggerStay(Collider other) {
        if(other.gameObject.CompareTag("Player")) {
            // The offset is divided by the x scale, so the +0.5 below maps it into 0..1: scale 10
            // and a player 2.5 right of centre give 0.25, so progress 0.75.
            Vector3 relativePosition = (other.transform.position - transform.position) / transform.localScale.x;

            float progress = 0.0f;
            if(showLowerCamera) {
                progress = Mathf.Clamp01(relativePosition.x + 0.5f);
                camLowerSize = new Vector2(1, progress / 2);
                camLowerRect = new Rect(camLowerPosition, camLowerSize);
                camLower.rect = camLowerRect;

                camUpperPosition = new Vector2(0, progress / 2);
                camUpperSize = new Vector2(1, progress + 1 - progress / 2);
                camUpperRect = new Rect(camUpperPosition, camUpperSize);
                camUpper.rect = camUpperRect;
            } else {
                progress = Mathf.Clamp01(relativePosition.x + 0.5f);
                // In hide mode, progress 0 gives an even split and progress 1 leaves the lower
                // view at zero height, while the upper rect still ends at 1.
                camLowerSize = new Vector2(1, progress / 2 * -1 + 0.5f);
                camLowerRect = new Rect(camLowerPosition, camLowerSize);
                camLower.rect = camLowerRect;

                camUpperPosition = new Vector2(0, progress / 2 * -1 + 0.5f);
                camUpperSize = new Vector2(1, progress / 2 + 0.5f);
                camUpperRect = new Rect(camUpperPosition, camUpperSize);
                camUpper.rect = camUpperRect;
            }

            if(camLowerSize.y <= 0.01f) {
                camLower.gameObject.SetActive(false);
            } else {
                camLower.gameObject.SetActive(true);
            }
        }
    }
}
