/*
 * Plays the game end to end on the simulated engine. Each test registers the scenes, loads scene 0
 * and runs frames through Engine. It drives the game by clicking buttons found by name, holding
 * keys and setting input axes, then checks scenes, panels, time scale, cursor and the bodies in
 * the level. Play is the shared entry: it goes from the menu through the Levels button to a level
 * button and returns GameManager.instance. The helpers advance frames themselves, so an assertion
 * made straight after Click sees the state two frames on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs played through the start's scenes, from scene 0.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Returns the first object of type T whose name equals name, or the first of any name when
    /// name is null. First throws if nothing matches, so a missing object fails the test at the
    /// lookup.
    /// </summary>
    static T Find<T>(string name = null) where T : Object => Object.FindObjectsOfType<T>().First(e => name == null || e.name == name);

    static void Click(string name)
    {
        Find<Button>(name).Click();
        // Two frames let the click's effects, such as a scene load or a panel change, settle
        // before the caller asserts.
        Engine.Frames(2);
    }

    /// <summary>
    /// Keeps the key down for the given number of frames and releases it without running another
    /// frame, so the next frame the caller runs is the first to see the release.
    /// </summary>
    static void Hold(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        Engine.Frames(frames);
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Loads the menu, waits two frames, then clicks Levels and the level's button; Level 1 is the
    /// default.
    /// </summary>
    static GameManager Play(string level = "Level 1")
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frames(2);
        Click("Levels");
        Click(level);
        return GameManager.instance;
    }

    /// <summary>
    /// Gives the angle between a and b in degrees; parallel vectors give 0 and perpendicular ones
    /// 90. The dot product of the unit vectors is clamped to [-1, 1] because rounding can push it
    /// just past 1, where Math.Acos returns NaN.
    /// </summary>
    static float Angle(Vector3 a, Vector3 b) => (float)(Math.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / Math.PI);

    [Fact]
    public void StartPlaysFromTheMenuThroughBothLevelsBackToTheMenu()
    {
        var output = new StringWriter();
        // Each script line is one command: a click by button name, or a key held for a number of
        // frames. Holding W for 90 frames reaches the finish of Level 1, and 100 frames reach the
        // finish of Level 2.
        Program.Run(new StringReader("click Levels\nclick Level 1\nhold W 90\nclick Continue\nhold W 100\nclick Continue\n"), output);
        // Each printed screen begins with "== ", so Skip(1) drops the text before the first one.
        // screens[0] is the menu at start and each later entry follows one command in order, which
        // leaves screens[1], after click Levels, unchecked.
        var screens = output.ToString().Split("== ").Skip(1).ToArray();
        Assert.StartsWith("*Menu\nMenuPanel: [Levels]", screens[0]);
        Assert.StartsWith("Game, *Level 1\nGamePanel: LeftBubbles \"3\"", screens[2]);
        Assert.StartsWith("Game, *Level 1\nFinishPanel: [Continue]", screens[3]);
        Assert.StartsWith("Game, *Level 2\nGamePanel", screens[4]);
        Assert.StartsWith("Game, *Level 2\nFinishPanel: [Continue]", screens[5]);
        Assert.StartsWith("*Menu\nMenuPanel: [Levels]", screens[6]);
    }

    [Fact]
    public void LevelsThenMenuLeavesOnlyTheMenuOpen()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frames(2);
        var menu = MenuManager.instance;
        Click("Levels");
        // Opening Levels deactivates the menu panel's object, not only its open state.
        Assert.True(menu.levelsPanel.isOpen && !menu.menuPanel.gameObject.activeSelf);
        Click("Menu");
        // The Menu button reopens the menu and leaves the levels panel both closed and inactive.
        Assert.True(menu.menuPanel.isOpen && menu.menuPanel.gameObject.activeSelf);
        Assert.False(menu.levelsPanel.isOpen || menu.levelsPanel.gameObject.activeSelf);
    }

    [Fact]
    public void LevelButtonLoadsGameAndLevelWithTheHudOpenAndTheCursorLocked()
    {
        // Level 2 is chosen over the default, so the checks show that the clicked level is the one
        // that becomes active and is held as the GameManager's level.
        var game = Play("Level 2");
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 2", game.level.gameObject.scene.name);
        Assert.True(game.gamePanel.isOpen);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void HudShowsTheGunAndCountsContainerBubblesDownToTheCap()
    {
        var game = Play();
        var label = Find<TMPro.TMP_Text>("LeftBubbles");
        // Only the first of the four gun icons is active, so play starts on gun 0.
        Assert.Equal(new[] { true, false, false, false }, game.gamePanel.guns.Select(e => e.activeSelf));
        Assert.Equal(("3", Color.green), (label.text, label.color));
        // Four one-frame shots, ten frames apart, leave three containers, and the counter, which
        // started at 3 in green, reads 0 in red.
        for (int i = 0; i < 4; i++)
        {
            Hold(KeyCode.Mouse0, 1);
            Engine.Frames(10);
        }
        Assert.Equal(3, Object.FindObjectsOfType<BubbleContainer>().Length);
        Assert.Equal(("0", Color.red), (label.text, label.color));
    }

    [Fact]
    public void EscapePausesAndResumeBringsTheHudBackAfterTheCloseClip()
    {
        var game = Play();
        // One frame of Escape pauses the game: time scale 0, a visible cursor, the pause panel
        // open and the HUD's object inactive.
        Hold(KeyCode.Escape, 1);
        Assert.Equal((0f, true), (Time.timeScale, Cursor.visible));
        Assert.True(game.pausePanel.isOpen && !game.gamePanel.gameObject.activeSelf);
        // Resume restores the time scale and the locked cursor at once and reopens the HUD. The
        // pause panel's object stays active while its close clip plays and is off 15 frames later.
        Click("Resume");
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));
        Assert.True(game.gamePanel.isOpen && game.pausePanel.gameObject.activeSelf);
        Engine.Frames(15);
        Assert.False(game.pausePanel.gameObject.activeSelf);
    }

    [Fact]
    public void PauseButtonThenRetryReloadsTheLevelAndMenuLeavesIt()
    {
        // The level is taken from before Retry; it is compared with ==, through which the engine's
        // Object reports a destroyed object as null.
        var level = Play().level;
        Click("Pause");
        Assert.Equal(0f, Time.timeScale);
        Click("Retry");
        Assert.True(level == null);
        // The reloaded Level 1 runs at time scale 1 even though Retry was clicked while paused.
        Assert.Equal(("Level 1", 1f), (GameManager.instance.level.gameObject.scene.name, Time.timeScale));
        Click("Pause");
        // Menu on the pause panel loads the Menu scene and also restores the time scale.
        Click("Menu");
        Assert.Equal(("Menu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void FinishOpensTheFinishPanelAndEscapeNoLongerPauses()
    {
        var game = Play();
        // Holding W for 90 frames walks the player onto the finish, which opens the finish panel
        // and shows the cursor.
        Hold(KeyCode.W, 90);
        Assert.True(game.finishPanel.isOpen && Cursor.visible);
        // Once finished, Escape neither stops time nor opens the pause panel.
        Hold(KeyCode.Escape, 1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.finishPanel.isOpen && !game.pausePanel.isOpen);
    }

    [Fact]
    public void PlayerWalksAlongItsYawClampsPitchJumpsOnlyFromGroundAndCyclesGuns()
    {
        var player = Play().level.player;
        // Mouse X of 9 turns the player to face +x, as the walk below shows with z staying near 0.
        // Mouse Y of -10 tilts the head, and its pitch ends clamped at 89 degrees.
        Input.SetAxis("Mouse X", 9);
        Input.SetAxis("Mouse Y", -10);
        Engine.Frame();
        // A precision of 1 compares the values after rounding both to one decimal place.
        Assert.Equal(89f, player.head.eulerAngles.x, 1);
        Hold(KeyCode.W, 30);
        Assert.True(player.transform.position.x > 4f && Math.Abs(player.transform.position.z) < 0.01f);

        // A jump lifts the player above 1.3 within five frames. A second Space in the air adds no
        // lift, so two frames later the vertical speed is lower, and 30 frames after that the
        // player is back at y 1.
        Hold(KeyCode.Space, 1);
        Engine.Frames(5);
        float rising = player.rb.velocity.y;
        Assert.True(rising > 0f && player.transform.position.y > 1.3f);
        Hold(KeyCode.Space, 1);
        Engine.Frames(2);
        Assert.True(player.rb.velocity.y < rising);
        Engine.Frames(30);
        Assert.Equal(1f, player.transform.position.y, 1);

        // Scrolling down from gun 0 wraps to the last of the four guns.
        Input.mouseScrollDelta = new Vector2(0, -1);
        Engine.Frame();
        Assert.Equal(new[] { false, false, false, true }, player.guns.Select(e => e.gameObject.activeSelf));
    }

    [Fact]
    public void GunsHoldToFireWithCooldownAndSpreadNotWhilePausedLockOnAndShowTheirWind()
    {
        var player = Play().level.player;
        // The crate is made kinematic and set straight ahead at z 6. After 60 frames, gun 0's
        // anchor points within 1 degree of a point 0.5 short of the crate's centre along z.
        var crate = Find<Containable>();
        crate.rb.isKinematic = true;
        crate.transform.position = new Vector3(0, 1.6f, 6);
        Engine.Frames(60);
        var anchor = player.guns[0].anchor;
        Assert.True(Angle(anchor.forward, new Vector3(0, 1.6f, 5.5f) - anchor.position) < 1f);

        // Gun 2 held for 15 frames fires two or three needles, which shows the cooldown. Each
        // needle flies within 7.1 degrees of the muzzle direction and at least one is off it,
        // which shows the spread.
        player.SetGun(2);
        Hold(KeyCode.Mouse0, 15);
        var needles = Object.FindObjectsOfType<Needle>();
        Assert.InRange(needles.Length, 2, 3);
        var angles = needles.Select(e => Angle(e.transform.forward, player.guns[2].point.forward)).ToList();
        Assert.True(angles.All(e => e < 7.1f) && angles.Any(e => e > 0.01f));
        // While paused, holding fire adds no needles; the second Escape unpauses.
        Hold(KeyCode.Escape, 1);
        int paused = Object.FindObjectsOfType<Needle>().Length;
        Hold(KeyCode.Mouse0, 15);
        Assert.Equal(paused, Object.FindObjectsOfType<Needle>().Length);
        Hold(KeyCode.Escape, 1);

        // Holding Mouse1 on gun 3 shows only the second bullet object, its pulling wind, and
        // releasing the button hides both.
        player.SetGun(3);
        Input.SetKey(KeyCode.Mouse1, true);
        Engine.Frame();
        var gun = player.currentGun;
        Assert.Equal((false, true), (gun.bullet1Prefab.gameObject.activeSelf, gun.bullet2Prefab.gameObject.activeSelf));
        Input.SetKey(KeyCode.Mouse1, false);
        Engine.Frame();
        Assert.False(gun.bullet1Prefab.gameObject.activeSelf || gun.bullet2Prefab.gameObject.activeSelf);
    }

    [Fact]
    public void ContainerBubbleSwallowsTheCrateTakesItsJointsAndHandsThemBackWhenBurst()
    {
        var game = Play();
        var crate = Find<Containable>();
        // The crate is set in the shot's path, and a FixedJoint on a separate object is connected
        // to it so the test can see where that connection moves.
        crate.transform.position = new Vector3(0.3f, 0.5f, 3f);
        var weld = new GameObject("Weld").AddComponent<FixedJoint>();
        weld.connectedBody = crate.rb;
        Hold(KeyCode.Mouse0, 1);
        Engine.Frames(30);
        // The bubble has carried the crate on past z 3. The crate is kinematic, its first collider
        // is a trigger, it is parented to the bubble, and the weld now connects to the bubble's
        // body.
        var bubble = Find<BubbleContainer>();
        Assert.True(bubble.transform.position.z > 3f);
        Assert.Same(crate, bubble.containable);
        Assert.True(crate.rb.isKinematic && crate.colliders[0].isTrigger);
        Assert.Same(bubble.transform, crate.transform.parent);
        Assert.Same(bubble.rb, weld.connectedBody);
        (bubble.rb.velocity, bubble.transform.position) = (Vector3.zero, new Vector3(0.2f, 1.4f, 3f));
        Hold(KeyCode.Mouse0, 1);
        Engine.Frames(30);
        var second = Object.FindObjectsOfType<BubbleContainer>().Single(e => e != bubble);
        second.Burst();
        Engine.Frame();
        Assert.True(crate.rb.isKinematic && crate.transform.parent == bubble.transform);

        // Bursting the holding bubble removes it but not the crate, which gets back no parent, a
        // non-kinematic body, a solid collider and its weld. The audio log holds two spawn sounds,
        // then two burst sounds.
        bubble.Burst();
        Engine.Frame();
        Assert.True(bubble == null && crate != null && crate.transform.parent == null);
        Assert.False(crate.rb.isKinematic || crate.colliders[0].isTrigger);
        Assert.Same(crate.rb, weld.connectedBody);
        Assert.Equal(new[] { "spawn", "spawn", "burst", "burst" }, game.audioSource.played.Select(e => e.name));
    }

    [Fact]
    public void StickyBubbleWeldsToTheCrateAndFollowsItIntoAContainer()
    {
        var player = Play().level.player;
        Find<Containable>().transform.position = new Vector3(0.3f, 0.5f, 3f);
        // The sticky bubble from gun 1 holds exactly one joint, on the crate. Once a container
        // swallows the crate, that joint connects to the container's body instead.
        player.SetGun(1);
        Hold(KeyCode.Mouse0, 1);
        Engine.Frames(30);
        var sticky = Find<BubbleSticky>();
        Assert.Same(Find<Containable>().rb, sticky.joints.Single().connectedBody);
        player.SetGun(0);
        Hold(KeyCode.Mouse0, 1);
        Engine.Frames(30);
        Assert.Same(Find<BubbleContainer>().rb, sticky.joints.Single().connectedBody);
    }

    [Fact]
    public void NeedlesBurstTheBubbleTheyHitAndEndAfterTwentySecondsAndSpikesBurstBubbles()
    {
        var player = Play().level.player;
        // Spread is zeroed so every shot flies straight along the aim. A container is fired, then
        // 20 frames later a needle that hits it, and both are gone 30 frames on.
        foreach (var gun in player.guns) gun.randomDirection = 0f;
        Hold(KeyCode.Mouse0, 1);
        Engine.Frames(20);
        var bubble = Find<BubbleContainer>();
        player.SetGun(2);
        Hold(KeyCode.Mouse0, 1);
        var needle = Find<Needle>();
        Engine.Frames(30);
        Assert.True(bubble == null && needle == null);

        // Turning by Mouse X 18 sends the next needle at nothing. It still exists after 1190
        // frames and is gone 30 frames later, close to 1200 frames, which is twenty seconds if
        // each frame is 1/60 s.
        Input.SetAxis("Mouse X", 18);
        Engine.Frame();
        Hold(KeyCode.Mouse0, 1);
        needle = Find<Needle>();
        Engine.Frames(1190);
        Assert.True(needle != null);
        Engine.Frames(30);
        Assert.True(needle == null);

        // A spike placed in the sticky bubble's path bursts it within 30 frames of firing.
        Find<Spike>().transform.position = new Vector3(0.3f, 1.3f, 2.5f);
        player.SetGun(1);
        Input.SetAxis("Mouse X", 18);
        Engine.Frame();
        Hold(KeyCode.Mouse0, 1);
        Assert.NotNull(Find<BubbleSticky>());
        Engine.Frames(30);
        Assert.Empty(Object.FindObjectsOfType<BubbleSticky>());
    }

    [Fact]
    public void WindGunPushesTheCrateAndItsPullingWindHoldsItAtTheCentre()
    {
        var player = Play().level.player;
        var crate = Find<Containable>();
        // Gravity is off so only the wind moves the crate, and 30 frames of primary fire on gun 3
        // push it along +z.
        crate.rb.useGravity = false;
        crate.transform.position = new Vector3(0.3f, 1.3f, 4f);
        player.SetGun(3);
        Hold(KeyCode.Mouse0, 30);
        Assert.True(crate.rb.velocity.z > 0.5f);

        // The first wind of the gun's second bullet pulls. While Mouse1 is held its force reads
        // -1000, and the crate, stopped and set a metre nearer, ends within 0.05 of the wind's
        // centre.
        var pull = ((WindBullet)player.currentGun.bullet2Prefab).winds[0];
        crate.rb.velocity = Vector3.zero;
        crate.transform.position = new Vector3(0.3f, 1.3f, 3f);
        Hold(KeyCode.Mouse1, 60);
        Assert.Equal(-1000f, pull.force);
        Assert.True(Vector3.Distance(crate.transform.position, pull.center.position) < 0.05f);
    }

    [Fact]
    public void CrateOnThePlateOpensTheDoorLightsTheLampAndCableAndRunsTheFanUntilLifted()
    {
        Play();
        var (crate, door, fan) = (Find<Containable>(), Find<Door>(), Find<Fan>());
        // Setting the crate on the plate at x -4 for five frames sets the door's Open parameter
        // and lights the lamp and cable. It also starts the fan's wind and turns its anchor.
        // Moving the crate to x -2 undoes all of these.
        crate.transform.position = new Vector3(-4, 0.5f, 4);
        Engine.Frames(5);
        Assert.True(door.animator.GetBool("Open") && Find<Light>().on.activeSelf && Find<Cable>().on.activeSelf);
        Assert.True(fan.wind.activeSelf && fan.anchor.localRotation.eulerAngles.z > 1f);
        crate.transform.position = new Vector3(-2, 0.5f, 4);
        Engine.Frames(5);
        Assert.False(door.animator.GetBool("Open") || Find<Light>().on.activeSelf || Find<Cable>().on.activeSelf || fan.wind.activeSelf);
    }

    [Fact]
    public void PanelsBindMembersAndButtonsByNameButNotInsideANestedPanel()
    {
        var game = Play();
        // Binding by name gives the level HUD's leftBubbles the TextAdaptor on the LeftBubbles
        // object.
        Assert.Same(Find<TextAdaptor>("LeftBubbles"), game.gamePanel.leftBubbles.comps.Single());

        // The root stays inactive until GamePanel is added. Child 0 is Nested, marked with
        // MemberBinderContext, and children 1 and 2 are the root's own LeftBubbles label and Pause
        // button; Nested holds a label and button of the same names.
        var root = new GameObject("Custom HUD");
        root.SetActive(false);
        var nested = new GameObject("Nested");
        nested.transform.SetParent(root.transform);
        nested.AddComponent<MemberBinderContext>();
        foreach (var parent in new[] { nested, root })
        {
            var label = new GameObject("LeftBubbles", typeof(TMPro.TMP_Text), typeof(TMPTextAdaptor));
            label.transform.SetParent(parent.transform);
            new GameObject("Pause", typeof(Button)).transform.SetParent(parent.transform);
        }
        var hud = root.AddComponent<GamePanel>();
        root.SetActive(true);
        // Only the root's own label is bound. The nested Pause button leaves time running while
        // the root's one pauses, so binding does not reach past a MemberBinderContext.
        Assert.Same(root.transform.GetChild(1).GetComponent<TextAdaptor>(), hud.leftBubbles.comps.Single());
        nested.transform.GetChild(1).GetComponent<Button>().Click();
        Assert.Equal(1f, Time.timeScale);
        root.transform.GetChild(2).GetComponent<Button>().Click();
        Assert.Equal(0f, Time.timeScale);
    }
}
