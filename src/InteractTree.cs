/*
 * Marks a tree as burnable and shows the fire button while a Player-tagged collider is inside its
 * trigger. If TryBurnTreeDown is called then, it lights the fire and hides every full-size tree
 * object 4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class InteractTree : MonoBehaviour {
    public GameObject buttonFire;
    public GameObject particleFire;
    public GameObject[] fullSizeTrees;

    private bool playerIsTouching;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void TryBurnTreeDown() {
        if (playerIsTouching) {
            particleFire.SetActive(true);
            // Leaving the trigger after this call does not cancel the pending hide.
            StartCoroutine(disableFullTree(4f));
        }
    }

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Player")) {
            playerIsTouching = true;
            buttonFire.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other) {
        if(other.gameObject.CompareTag("Player")) {
            playerIsTouching = false;
            buttonFire.SetActive(false);
        }
    }

    private IEnumerator disableFullTree(float delay) {
        yield return new WaitForSeconds(delay);

        foreach (GameObject tree in fullSizeTrees) {
            tree.SetActive(false);
        }
    }
}
