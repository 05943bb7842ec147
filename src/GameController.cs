/*
 * Runs a scripted intro and level sequence through one stage counter: presses of the movement or
 * jump buttons advance stages 0–3, 5 and 7, and BurnDownTrees advances stages 4 and 6. Each step
 * slides intro objects with iTween, and some steps animate the split-screen viewports by having
 * iTween.ValueTo call ShowLowerCamera or HideLowerCamera by name with values from 0 to 1. The
 * death coroutines end by reloading scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {
    public CameraFollow cameraUpper;
    public Transform playerUpper;
    public CameraFollow cameraLower;
    public Transform playerLower;
    /// <summary>
    /// The stage steps index entries 0 to 3, so the array needs at least four entries.
    /// </summary>
    public GameObject[] IntroGameObjects;
    public InteractTree[] interactableTrees;

    private Rect camUpperRect;
    private Rect camLowerRect;

    private Vector2 camUpperPosition;
    private Vector2 camUpperSize;

    private Vector2 camLowerPosition;
    private Vector2 camLowerSize;

    /// <summary>
    /// Stage 8 is the last one any branch reaches; after it, presses do nothing and burns only burn
    /// trees.
    /// </summary>
    private int levelStage = 0;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetButtonDown("Horizontal") || Input.GetButtonDown("Vertical") || Input.GetButtonDown("Jump")) {
            if(levelStage == 0) {
                IntroGameObjects[0].SetActive(true);
                iTween.MoveTo(IntroGameObjects[0], new Vector3(-50, 30, 25), 1f);
                levelStage++;
            } else if(levelStage == 1) {
                iTween.MoveTo(IntroGameObjects[0], new Vector3(50, 30, 25), 1f);
                IntroGameObjects[1].SetActive(true);
                iTween.MoveTo(IntroGameObjects[1], new Vector3(-50, 30, 25), 1f);
                levelStage++;
            } else if(levelStage == 2) {
                IntroGameObjects[0].SetActive(false);

                iTween.MoveTo(IntroGameObjects[1], new Vector3(50, 30, 25), 1f);
                // ValueTo sends ShowLowerCamera to this object on each update, with a value moving
                // from 0 to 1, growing the lower view to half the screen.
                iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "onupdate", "ShowLowerCamera"));
                levelStage++;
            } else if(levelStage == 3) {
                IntroGameObjects[1].SetActive(false);

                iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "onupdate", "HideLowerCamera"));
                EnableCharacterMovement();
                levelStage++;
            } else if(levelStage == 5) {
                iTween.MoveTo(IntroGameObjects[2], new Vector3(-100, 0, 15), 4f);
                levelStage++;
            } else if(levelStage == 7) {
                IntroGameObjects[2].SetActive(false);
                iTween.MoveTo(IntroGameObjects[3], new Vector3(200, 0, 15), 4f);
                levelStage++;
            }
        }
    }

    public void BurnDownTrees() {
        foreach (InteractTree tree in interactableTrees) {
            tree.TryBurnTreeDown();
        }

        // The stage advances whether or not any tree burned, because trees the player is not
        // touching ignore the call.
        if (levelStage == 4) {
            IntroGameObjects[2].SetActive(true);
            iTween.MoveTo(IntroGameObjects[2], new Vector3(-30, 0, 15), 1f);
            levelStage++;
        } else if (levelStage == 6) {
            IntroGameObjects[3].SetActive(true);
            iTween.MoveTo(IntroGameObjects[3], new Vector3(30, 0, 15), 1f);

            // The lower view starts shrinking only after 6 seconds, while the lower player is
            // frozen at once.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "onupdate", "HideLowerCamera", "delay", 6.0f));
            playerLower.gameObject.GetComponent<CharacterMovement>().allowMovement = false;
            levelStage++;
        }
    }

    /// <summary>
    /// Returns an iterator, so callers must pass it to StartCoroutine; if it is called directly,
    /// nothing runs.
    /// </summary>
    public IEnumerator FocusCameraUpperOnPlayer(float delay) {
        yield return new WaitForSeconds(delay);
        cameraUpper.target = playerUpper;
    }

    public IEnumerator PlayerUpperDie(float delay) {
        yield return new WaitForSeconds(delay);

        // iTween's RotateBy counts in whole turns, so 0.75 on z tips the player three quarters of
        // a turn over one second.
        iTween.RotateBy(playerUpper.gameObject, new Vector3(0, 0, 0.75f), 1f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "onupdate", "HideLowerCamera"));

        StartCoroutine(ReloadLevel(3.0f));
    }

    /// <summary>
    /// Unlike PlayerUpperDie, freezes both players and leaves the viewports as they are.
    /// </summary>
    public IEnumerator PlayerLowerDie(float delay) {
        yield return new WaitForSeconds(delay);
        DisableCharacterMovement();

        iTween.RotateBy(playerLower.gameObject, new Vector3(0, 0, 0.75f), 1f);
        
        StartCoroutine(ReloadLevel(3.0f));
    }

    public void DisableCharacterMovement() {
        playerUpper.gameObject.GetComponent<CharacterMovement>().allowMovement = false;
        // Expects an Animator on the first child of each player, and resets its speed parameter to
        // 0 along with the movement flag.
        playerUpper.GetChild(0).gameObject.GetComponent<Animator>().SetFloat("speed", 0);

        playerLower.gameObject.GetComponent<CharacterMovement>().allowMovement = false;
        playerLower.GetChild(0).gameObject.GetComponent<Animator>().SetFloat("speed", 0);
    }

    public void EnableCharacterMovement() {
        playerUpper.gameObject.GetComponent<CharacterMovement>().allowMovement = true;
        playerLower.gameObject.GetComponent<CharacterMovement>().allowMovement = true;
    }

    /// <summary>
    /// At 0 the screen is split evenly (lower height 0.5, upper from 0.5 with height 0.5). At 1 the
    /// lower height is 0 and the upper covers 0 to 1, and its top edge stays at 1 throughout.
    /// </summary>
    public void HideLowerCamera(float progress) {
        camLowerSize = new Vector2(1, progress / 2 * -1 + 0.5f);
        camLowerRect = new Rect(camLowerPosition, camLowerSize);
        cameraLower.gameObject.GetComponent<Camera>().rect = camLowerRect;

        camUpperPosition = new Vector2(0, progress / 2 * -1 + 0.5f);
        camUpperSize = new Vector2(1, progress / 2 + 0.5f);
        camUpperRect = new Rect(camUpperPosition, camUpperSize);
        cameraUpper.gameObject.GetComponent<Camera>().rect = camUpperRect;
    }

    /// <summary>
    /// At 0 the lower height is 0 and the upper fills the screen. At 1 the lower height is 0.5 and
    /// the upper starts at 0.5 with height 1.5, so its top edge is 1 + progress.
    /// </summary>
    public void ShowLowerCamera(float progress) {
        cameraLower.gameObject.SetActive(true);
        camLowerSize = new Vector2(1, progress / 2);
        camLowerRect = new Rect(camLowerPosition, camLowerSize);
        cameraLower.gameObject.GetComponent<Camera>().rect = camLowerRect;

        camUpperPosition = new Vector2(0, progress / 2);
        camUpperSize = new Vector2(1, progress + 1 - progress / 2);
        camUpperRect = new Rect(camUpperPosition, camUpperSize);
        cameraUpper.gameObject.GetComponent<Camera>().rect = camUpperRect;
    }

    public IEnumerator ReloadLevel(float delay) {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(0);
    }

    public void ReloadLevelImmediate() {
        StartCoroutine(ReloadLevel(0));
    }
}
