/*
 * Builds the level's objects in code and steps its frames for the example and the tests. Build
 * wires a GameController to two heroes, two following cameras, four intro slides and two burnable
 * trees, then places trigger zones whose BoxColliders Engine.Frame tests each frame against the
 * heroes' CharacterControllers. The zone scripts copy references from the controller, so its
 * fields must be set before the zones are made. Run only advances Engine.Frame in fixed steps, and
 * game, arrowTrap and spawner always point to the latest build, changing whenever the scene
 * reloads.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the level as the Unity scene would, from the scripts as they are, and
/// runs its frames. Registered as scene 0.
/// </summary>
public static class Level {
    /// <summary>
    /// Fixed step for every frame, so each timing in Run and in the tests is a count of these
    /// steps.
    /// </summary>
    public const float deltaTime = 0.02f;
    public static GameController game;
    public static TriggerArrowShoot arrowTrap;
    public static WhiteWaterSpawner spawner;

    public static void Run(float seconds) {
        // Rounds to a whole number of frames: Run(0.04f) plays 2 frames and Run(2.02f) plays 101.
        for (int i = 0; i < System.Math.Round(seconds / deltaTime); i++) Engine.Frame(deltaTime);
    }

    public static void Build() {
        // The lower hero starts 2 units left of the upper one, and both start on the y = 0 ground.
        Transform upper = Hero("upper hero", 0), lower = Hero("lower hero", -2);
        game = new GameObject("game controller").AddComponent<GameController>();
        game.playerUpper = upper;
        game.playerLower = lower;
        // The last argument is the view rect's height: the upper view fills the screen and the
        // lower one starts 0 high, so only one view shows until a zone changes the rects.
        game.cameraUpper = Follow("upper camera", upper, 1);
        game.cameraLower = Follow("lower camera", lower, 0);
        game.IntroGameObjects = new[] { Thing("slide 0", 150, 30, 25, false), Thing("slide 1", 150, 30, 25, false),
            Thing("slide 2", 100, 0, 15, false), Thing("slide 3", -100, 0, 15, false) };
        game.interactableTrees = new[] { Tree("tree 1", 10), Tree("tree 2", 20) };
        // A zone 10 wide is entered by a hero of scale 1 while |dx| < 5.5, so the opening zone
        // spans x 29.5 to 40.5 and the closing one 44.5 to 55.5.
        Changer("opening zone", 35, true);
        Changer("closing zone", 50, false);
        // Size 2 gives a reach of 1.5 each way, so the trap catches a hero between x 68.5 and
        // 71.5.
        arrowTrap = Zone<TriggerArrowShoot>("arrow trap", 70, 2);
        arrowTrap.upperCam = game.cameraUpper;
        arrowTrap.arrowAnim = Thing("arrow", 70, 3, 0, true).AddComponent<Animator>();
        arrowTrap.gameController = game;
        // The hazard reaches from x -13.5 to -10.5 by the same rule.
        Zone<DamageOnTouch>("hazard", -12, 2).gameController = game;
        spawner = new GameObject("white water spawner").AddComponent<WhiteWaterSpawner>();
        spawner.whiteWaterPrefab = new GameObject("white water");
        spawner.whiteWaterPrefab.AddComponent<WhiteWaterWave>();
        // A prefab is an asset, not part of the running scene.
        Engine.objects.Remove(spawner.whiteWaterPrefab);
        spawner.spawnTimer = 5;
    }

    static GameObject Thing(string name, float x, float y, float z, bool active) {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, z);
        thing.SetActive(active);
        return thing;
    }

    /// <summary>
    /// The BoxCollider is what puts the object in the engine's trigger check, and trigger messages
    /// go to every component on the zone's object, so T's OnTrigger methods receive them.
    /// </summary>
    static T Zone<T>(string name, float x, float size) where T : Component, new() {
        GameObject zone = Thing(name, x, 0, 0, true);
        zone.transform.localScale = new Vector3(size, size, size);
        zone.AddComponent<BoxCollider>();
        return zone.AddComponent<T>();
    }

    /// <summary>
    /// The CharacterController makes the hero a body in the trigger check; the model child holds
    /// the Animator and is the hero's first child, which the tests read through GetChild(0).
    /// </summary>
    static Transform Hero(string name, float x) {
        GameObject hero = Thing(name, x, 0, 0, true);
        hero.tag = "Player";
        hero.AddComponent<CharacterController>();
        hero.AddComponent<CharacterMovement>();
        Thing(name + " model", x, 0, 0, true).AddComponent<Animator>().transform.SetParent(hero.transform);
        return hero.transform;
    }

    /// <summary>
    /// Places the camera at the target's x, 2 up and 10 back, with a full-width view rect of the
    /// given height from the bottom.
    /// </summary>
    static CameraFollow Follow(string name, Transform target, float height) {
        Camera camera = Thing(name, target.position.x, 2, -10, true).AddComponent<Camera>();
        camera.rect = new Rect(new Vector2(0, 0), new Vector2(1, height));
        CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
        follow.target = target;
        follow.lockZ = true;
        follow.offset = new Vector3(0, 2, 0);
        return follow;
    }

    /// <summary>
    /// A zone 4 wide reaches 2.5 each side, e.g. x 7.5 to 12.5 for the tree at 10; its fire button
    /// and fire start hidden and its two trees stand 1 unit to either side.
    /// </summary>
    static InteractTree Tree(string name, float x) {
        InteractTree tree = Zone<InteractTree>(name, x, 4);
        tree.buttonFire = Thing(name + " fire button", x, 4, 0, false);
        tree.particleFire = Thing(name + " fire", x, 0, 0, false);
        tree.fullSizeTrees = new[] { Thing(name + " left", x - 1, 0, 2, true), Thing(name + " right", x + 1, 0, 2, true) };
        return tree;
    }

    /// <summary>
    /// Reads the cameras and heroes from game, so it works only after Build has set them.
    /// </summary>
    static void Changer(string name, float x, bool showLowerCamera) {
        CameraChanger changer = Zone<CameraChanger>(name, x, 10);
        changer.camUpper = game.cameraUpper.GetComponent<Camera>();
        changer.camLower = game.cameraLower.GetComponent<Camera>();
        changer.playerUpper = game.playerUpper;
        changer.playerLower = game.playerLower;
        changer.showLowerCamera = showLowerCamera;
    }
}
