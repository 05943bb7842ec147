/*
 * Drives the level through the static Engine and checks what the scripts do over time. Each test's
 * constructor rebuilds scene 0 from Level.Build, and input is given by holding one button for some
 * seconds. Engine and Level keep their state in static fields, so tests in parallel would share
 * one scene; the assembly attribute below turns parallel runs off. Timings are pinned by
 * bracketing: a state is asserted, then checked again after a short extra run, which places the
 * change between the two times.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
    readonly GameController game;

    /// <summary>
    /// Clearing scenes drops an earlier test's scene list; Load then destroys the previous objects
    /// and runs Build, whose new controller is kept.
    /// </summary>
    public LevelTests() {
        Engine.scenes.Clear();
        Engine.scenes.Add(Level.Build);
        Engine.Load(0);
        game = Level.game;
    }

    /// <summary>
    /// Engine.Press releases all other input, so each call is a fresh press that GetButtonDown sees
    /// in its first frame.
    /// </summary>
    static void Press(string button, float seconds, float value = 1) {
        Engine.Press(button, value);
        Level.Run(seconds);
    }

    static void Near(float expected, float actual, float within = 0.1f) {
        Assert.InRange(actual, expected - within, expected + within);
    }

    /// <summary>
    /// Four separate Vertical presses of 1.2 s, 60 frames each, step through the intro.
    /// </summary>
    void Intro() {
        for (int i = 0; i < 4; i++) Press("Vertical", 1.2f);
    }

    Rect Rect(CameraFollow camera) => camera.GetComponent<Camera>().rect;

    [Fact]
    public void IntroPressesShowSlidesOpenAndCloseTheSplitThenFreeTheHeroes() {
        GameObject[] slides = game.IntroGameObjects;
        // Horizontal, Vertical, Jump and Horizontal are pressed in turn, and each press advances
        // the intro.
        Press("Horizontal", 1.2f);
        Near(-50, slides[0].transform.position.x);
        Press("Vertical", 1.2f);
        Near(50, slides[0].transform.position.x);
        Near(-50, slides[1].transform.position.x);
        Press("Jump", 1.2f);
        Assert.False(slides[0].activeSelf);
        Near(0.5f, Rect(game.cameraLower).height, 0.01f);
        // The upper hero stays at x 0 while the intro runs; only after the fourth press does
        // walking take him past x 5.
        Assert.Equal(0, game.playerUpper.position.x);
        Press("Horizontal", 1.2f);
        Assert.False(slides[1].activeSelf);
        Near(0, Rect(game.cameraLower).height, 0.01f);
        Assert.True(game.playerUpper.position.x > 5);
    }

    [Fact]
    public void BurningTreesTellsTheStory() {
        InteractTree first = game.interactableTrees[0], second = game.interactableTrees[1];
        GameObject[] slides = game.IntroGameObjects;
        Intro();
        // The hero walks 6 units a second, as the walking test shows, so 1.5 s takes him from x 0
        // to about 9, inside the first tree's zone of 7.5 to 12.5.
        Press("Horizontal", 1.5f);
        Assert.True(first.buttonFire.activeSelf);
        Assert.False(slides[2].activeSelf);
        game.BurnDownTrees();
        // After 3.9 s the fire shows and the slide has moved, but the first tree's trunks fall
        // only between 3.9 and 4.1 s, and the second tree is untouched.
        Press(null, 3.9f);
        Assert.True(first.particleFire.activeSelf);
        Assert.False(second.particleFire.activeSelf);
        Assert.True(first.fullSizeTrees[0].activeSelf);
        Near(-30, slides[2].transform.position.x);
        Level.Run(0.2f);
        Assert.False(first.fullSizeTrees[0].activeSelf);
        Assert.True(second.fullSizeTrees[0].activeSelf);
        Press("Vertical", 1);
        Assert.True(slides[2].transform.position.x < -80);
        // Two more seconds, about 12 units, bring the hero into the second tree's zone of 17.5 to
        // 22.5, and the shown button moves from the first tree to the second.
        Press("Horizontal", 2);
        Assert.False(first.buttonFire.activeSelf);
        Assert.True(second.buttonFire.activeSelf);
        Assert.False(slides[3].activeSelf);
        // Burning the second tree shows slide 3 at once and freezes the lower hero; the lower view
        // stays closed through 5.9 s and opens by 6.1 s.
        game.BurnDownTrees();
        Assert.True(slides[3].activeSelf);
        Assert.False(game.playerLower.GetComponent<CharacterMovement>().allowMovement);
        Press(null, 5.9f);
        Near(0, Rect(game.cameraLower).height, 0.01f);
        Level.Run(0.2f);
        Assert.True(Rect(game.cameraLower).height > 0.1f);
        Press("Jump", 1);
        Assert.True(slides[3].transform.position.x > 150);
    }

    [Fact]
    public void HeroWalksTurnsJumpsAndFalls() {
        Intro();
        Transform hero = game.playerUpper, model = hero.GetChild(0);
        Animator animator = model.gameObject.GetComponent<Animator>();
        float x = hero.position.x;
        Press("Horizontal", 0.5f);
        // Half a second covers 3 units, so the speed is 6 units a second; the model turns to 270
        // degrees when facing +x and to 90 after a 0.1 s press the other way.
        Near(x + 3, hero.position.x);
        Near(270, model.eulerAngles.y);
        Assert.Equal(1, animator.floats["speed"]);
        Press("Horizontal", 0.1f, -1);
        Near(90, model.eulerAngles.y);
        Press("Jump", 0.2f);
        Assert.True(hero.position.y > 1);
        // After a second with nothing held the hero is back on the ground at y 0, still at z 0,
        // with the speed float at 0.
        Press(null, 1);
        Assert.Equal(0, hero.position.y);
        Assert.Equal(0, hero.position.z);
        Assert.Equal(0, animator.floats["speed"]);
        // With allowMovement false, the same press leaves x unchanged.
        hero.GetComponent<CharacterMovement>().allowMovement = false;
        x = hero.position.x;
        Press("Horizontal", 0.5f);
        Assert.Equal(x, hero.position.x);
    }

    [Fact]
    public void CameraClosesInOnItsTarget() {
        Transform camera = game.cameraUpper.transform;
        // The camera follows to the hero's x and to y 2 from its offset, while lockZ keeps z at
        // the -10 it was built with; unlocked, 2 more seconds bring z near -0.5.
        game.playerUpper.position = new Vector3(10, 0, 0);
        Level.Run(2);
        Near(10, camera.position.x);
        Near(2, camera.position.y);
        Assert.Equal(-10, camera.position.z);
        game.cameraUpper.lockZ = false;
        Level.Run(2);
        Near(-0.5f, camera.position.z);
    }

    [Fact]
    public void ZonesOpenAndCloseTheLowerView() {
        Transform upper = game.playerUpper, lower = game.playerLower;
        // Runs of 0.04 s are 2 frames. At x 30 the upper hero is in the opening zone (29.5 to
        // 40.5) and the lower one at -2 is not, yet the lower hero is expected at the upper one's
        // x.
        upper.position = new Vector3(30, 0, 0);
        Level.Run(0.04f);
        Assert.Equal(upper.position.x, lower.position.x);
        upper.position = lower.position = new Vector3(35, 0, 0);
        Level.Run(0.04f);
        // Inside the opening zone, after 2 frames, the lower view is 0.25 high and the upper view
        // starts 0.25 up.
        Near(0.25f, Rect(game.cameraLower).height, 0.001f);
        Near(0.25f, Rect(game.cameraUpper).y, 0.001f);
        // x 54.9 lies 4.9 from the closing zone's centre, within its 5.5 reach and outside the
        // opening zone, so the lower camera object is turned off.
        upper.position = lower.position = new Vector3(54.9f, 0, 0);
        Level.Run(0.04f);
        Assert.False(game.cameraLower.gameObject.activeSelf);
    }

    [Fact]
    public void ArrowTrapKillsTheUpperHeroOnce() {
        Intro();
        Transform upper = game.playerUpper;
        // x 70 is the trap's centre; after 5 frames the upper camera targets the trap, the arrow
        // has its Shoot trigger and both heroes are frozen.
        upper.position = new Vector3(70, 0, 0);
        Level.Run(0.1f);
        Assert.Same(Level.arrowTrap.transform, game.cameraUpper.target);
        Assert.Contains("Shoot", Level.arrowTrap.arrowAnim.triggers);
        Assert.False(upper.GetComponent<CharacterMovement>().allowMovement);
        Assert.False(game.playerLower.GetComponent<CharacterMovement>().allowMovement);
        // Leaving to x 60 and coming back sends OnTriggerExit and a fresh OnTriggerEnter, yet the
        // timing still runs from the first entry: 3.4 s after it the hero lies at z 270 in the
        // same level, and by 3.6 s a new level is built.
        upper.position = new Vector3(60, 0, 0);
        Level.Run(0.1f);
        upper.position = new Vector3(70, 0, 0);
        Level.Run(3.2f);
        Near(270, upper.eulerAngles.z);
        Assert.Same(game, Level.game);
        Level.Run(0.2f);
        Assert.NotSame(game, Level.game);
    }

    [Fact]
    public void HazardPushesTheHeroAndKillsTheLowerOne() {
        Intro();
        Transform upper = game.playerUpper;
        // The hazard reaches 1.5 each way from x -12; after 2.5 s the lower hero lies at z 270 and
        // the upper one has moved to z about -12.5, and the level reloads between 2.9 and 3.1 s.
        upper.position = new Vector3(-12, 0, 0);
        Level.Run(2.5f);
        Assert.False(game.playerLower.GetComponent<CharacterMovement>().allowMovement);
        Near(270, game.playerLower.eulerAngles.z);
        Near(-12.5f, upper.position.z, 0.5f);
        Level.Run(0.4f);
        Assert.Same(game, Level.game);
        Level.Run(0.2f);
        Assert.NotSame(game, Level.game);
    }

    [Fact]
    public void RestartGivesAFreshLevelAtTheNextFrame() {
        // The reload is queued and runs at the end of the next frame, so Level.game is replaced
        // only after one 0.02 s frame.
        game.ReloadLevelImmediate();
        Assert.Same(game, Level.game);
        Level.Run(0.02f);
        Assert.NotSame(game, Level.game);
    }

    [Fact]
    public void UpperCameraReturnsToItsHeroAfterTheDelay() {
        game.cameraUpper.target = null;
        // Starting the coroutine runs it up to its first wait; with a delay of 1, the target comes
        // back between 0.9 and 1.1 s.
        game.StartCoroutine(game.FocusCameraUpperOnPlayer(1));
        Level.Run(0.9f);
        Assert.Null(game.cameraUpper.target);
        Level.Run(0.2f);
        Assert.Same(game.playerUpper, game.cameraUpper.target);
    }

    [Fact]
    public void WhiteWaterRisesAlongItsUpAndGoes() {
        // With the timer at 2, a wave exists after 2.02 s (101 frames), at exactly (108, 1.9, 50).
        Level.spawner.spawnTimer = 2;
        Level.Run(2.02f);
        GameObject wave = Engine.objects.Find(o => o.GetComponent<WhiteWaterWave>() != null);
        Assert.Equal(new Vector3(108, 1.9f, 50), wave.transform.position);
        Level.Run(5);
        Near(0, wave.transform.position.z, 0.3f);
        // Five seconds later that wave has come near z 0, and 3 waves exist.
        Assert.Equal(3, Engine.objects.FindAll(o => o.GetComponent<WhiteWaterWave>() != null).Count);
        Level.Run(5.1f);
        // Destroy marks the wave, so its implicit bool is false once it is gone, after 12.12 s in
        // all.
        Assert.False(wave);
    }

    [Fact]
    public void TweensEaseByNameAndReplaceOlderOnes() {
        // New objects join Engine.objects, so the tweens run in the level's frames. Halfway
        // through 1 s, the default ease has the object near 9.7 and the linear one near 5. The
        // second MoveTo on one object replaces the first, which would still have 1.5 s left and
        // aim at 10.
        GameObject eased = new GameObject("eased"), linear = new GameObject("linear"), replaced = new GameObject("replaced");
        iTween.MoveTo(eased, new Vector3(10, 0, 0), 1);
        iTween.MoveBy(linear, iTween.Hash("amount", new Vector3(10, 0, 0), "time", 1f, "easetype", "linear"));
        iTween.MoveTo(replaced, new Vector3(10, 0, 0), 2);
        iTween.MoveTo(replaced, new Vector3(-10, 0, 0), 1);
        Level.Run(0.5f);
        Near(9.7f, eased.transform.position.x);
        Near(5, linear.transform.position.x, 0.2f);
        Level.Run(2);
        Assert.Equal(-10, replaced.transform.position.x);
    }
}
