using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build list, each scene built in code with the game's classes as its scene file would hold
/// them, in its plainest form.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Reset();
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Game", Game);
        Engine.AddScene("Level 1", Level1);
        Engine.AddScene("Level 2", Level2);
    }

    static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    static Button Button(string name, Component panel) => Obj(name, panel.transform).AddComponent<Button>();

    static TMP_Text Label(string name, Component panel) => Obj(name, panel.transform).AddComponent<TextMeshProUGUI>();

    static T Panel<T>(PanelGroup group) where T : Panel
    {
        var go = Obj(typeof(T).Name, group.transform);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static void Menu()
    {
        var manager = Obj("MenuManager").AddComponent<MenuManager>();
        manager.panelGroup = Obj("Canvas").AddComponent<PanelGroup>();
        Button("Levels", Panel<MenuPanel>(manager.panelGroup));
        var levels = Panel<LevelsPanel>(manager.panelGroup);
        Button("Menu", levels);
        for (int i = 2; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            var button = Button($"Level {i - 1}", levels);
            var selector = button.gameObject.AddComponent<LevelSelector>();
            selector.index = i;
            button.onClick.AddListener(selector.Open);
        }
    }

    static void Game()
    {
        var game = Obj("GameManager").AddComponent<GameManager>();
        game.audioSource = game.gameObject.AddComponent<AudioSource>();
        game.panelGroup = Obj("Canvas").AddComponent<PanelGroup>();

        var hud = Panel<GamePanel>(game.panelGroup);
        var label = Label("LeftBubbles", hud);
        var left = label.gameObject.AddComponent<LeftBubbles>();
        left.leftBubbles = label.gameObject.AddComponent<TMPTextAdaptor>();
        left.normalColor = Color.green;
        left.emptyColor = Color.red;
        hud.guns = new[] { "Container gun", "Sticky gun", "Needle gun", "Wind gun" }.Select(e => Obj(e, hud.transform)).ToArray();
        foreach (var icon in hud.guns) icon.AddComponent<Image>();
        Button("Pause", hud);

        var pause = Panel<PausePanel>(game.panelGroup);
        foreach (var name in new[] { "Resume", "Retry", "Menu" }) Button(name, pause);
        pause.gameObject.AddComponent<Animator>();
        var animated = pause.gameObject.AddComponent<AnimatedPanel>();
        animated.open = new AnimationClip("Open", 0.25f);
        animated.close = new AnimationClip("Close", 0.25f);

        Button("Continue", Panel<FinishPanel>(game.panelGroup));
    }

    static void Level1()
    {
        Floor(12);
        var signal = Obj("Plate signal").AddComponent<SingleValueProvider>();
        signal.button = Obj("Plate", null, new Vector3(-4, 0, 4)).AddComponent<SolidButton>();
        signal.button.area = Box(Obj("Area", signal.button.transform, new Vector3(0, 0.5f, 0)), new Vector3(1.2f, 1f, 1.2f), true);
        signal.button.anchor = Obj("Top", signal.button.transform).transform;
        signal.button.a = Obj("Up", signal.button.transform, new Vector3(0, 0.1f, 0)).transform;
        signal.button.b = Obj("Down", signal.button.transform).transform;

        var door = Obj("Door", null, new Vector3(-4, 1, 10)).AddComponent<Door>();
        door.animator = door.gameObject.AddComponent<Animator>();
        door.value = signal;
        var light = Obj("Lamp", null, new Vector3(-4, 3, 10)).AddComponent<Light>();
        light.value = signal;
        (light.on, light.off) = (Obj("On", light.transform), Obj("Off", light.transform));
        var cable = Obj("Cable", null, new Vector3(-4, 0, 5)).AddComponent<Cable>();
        cable.value = signal;
        cable.anchor = cable.transform;
        (cable.on, cable.off) = (Obj("On", cable.transform), Obj("Off", cable.transform));

        var logic = Obj("Fan logic").AddComponent<LogicValueProvider>();
        logic.values = new[] { signal };
        var fan = Obj("Fan", null, new Vector3(4, 1, 4)).AddComponent<Fan>();
        fan.value = logic;
        fan.rotationSpeed = new Vector3(0, 0, 360);
        fan.anchor = Obj("Blades", fan.transform).transform;
        fan.halo = Obj("Halo", fan.transform).transform;
        fan.wind = Obj("Wind", fan.transform);
        fan.winds = new[] { Wind(fan.wind.transform) };

        Box(Obj("Spike", null, new Vector3(4, 1.5f, 8)), Vector3.one, true).gameObject.AddComponent<Spike>();

        var crate = Obj("Crate", null, new Vector3(-2, 0.5f, 4));
        var containable = crate.AddComponent<Containable>();
        containable.rb = crate.AddComponent<Rigidbody>();
        containable.colliders = new Collider[] { Box(crate, Vector3.one) };
        crate.AddComponent<Stickable>();
        crate.AddComponent<SolidButtonActivator>();
        crate.AddComponent<WindGrabbable>();
    }

    static void Level2() => Floor(8);

    /// <summary>
    /// The Level with its player, a floor with Ground and a FinishLine at finishZ.
    /// </summary>
    static Level Floor(float finishZ)
    {
        var level = Obj("Level").AddComponent<Level>();
        level.maxBubbles = 3;
        Box(Obj("Floor", null, new Vector3(0, -0.5f, 10)), new Vector3(40, 1, 40)).gameObject.AddComponent<Ground>();
        Box(Obj("Finish", null, new Vector3(0, 1, finishZ)), new Vector3(4, 2, 1), true).gameObject.AddComponent<FinishLine>();
        level.player = Player();
        return level;
    }

    static PlayerController Player()
    {
        var prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        var needle = Obj("Needle", prefabs.transform).AddComponent<Needle>();

        var player = Obj("Player", null, new Vector3(0, 1, 0)).AddComponent<PlayerController>();
        player.rb = player.gameObject.AddComponent<Rigidbody>();
        Box(player.gameObject, new Vector3(0.8f, 2f, 0.8f));
        player.head = Obj("Head", player.transform, new Vector3(0, 0.6f, 0)).transform;
        player.head.gameObject.AddComponent<Camera>();
        player.groundAnchor = Obj("Ground anchor", player.transform, new Vector3(0, -1, 0)).transform;

        var wind = Gun("Wind gun", player.head, null);
        wind.staticInstance = true;
        wind.holdToFire = true;
        wind.bullet1Prefab = WindBullet("Push", wind.point, 1000f);
        wind.bullet2Prefab = WindBullet("Pull", wind.point, -1000f);
        var needleGun = Gun("Needle gun", player.head, needle);
        needleGun.holdToFire = true;
        var containerGun = Gun("Container gun", player.head, Bubble<BubbleContainer>("Container bubble", prefabs.transform));
        containerGun.rotateToLock = true;
        player.guns = new[] { containerGun, Gun("Sticky gun", player.head, Bubble<BubbleSticky>("Sticky bubble", prefabs.transform)), needleGun, wind };
        return player;
    }

    static Gun Gun(string name, Transform head, Bullet bullet)
    {
        var gun = Obj(name, head, new Vector3(0.3f, -0.3f, 0.3f)).AddComponent<Gun>();
        gun.up = gun.transform;
        gun.anchor = Obj("Anchor", gun.transform).transform;
        gun.point = Obj("Point", gun.anchor, new Vector3(0, 0, 0.5f)).transform;
        gun.bullet1Prefab = bullet;
        return gun;
    }

    static WindBullet WindBullet(string name, Transform point, float force)
    {
        var bullet = Obj(name, point).AddComponent<WindBullet>();
        bullet.gameObject.SetActive(false);
        bullet.force = force;
        bullet.winds = new[] { Wind(bullet.transform) };
        if (force < 0)
        {
            bullet.winds[0].center = Obj("Center", bullet.transform, new Vector3(0, 0, 1.5f)).transform;
            bullet.winds[0].centerRadius = 1f;
        }
        return bullet;
    }

    static Wind Wind(Transform parent)
    {
        var wind = Obj("Wind", parent).AddComponent<Wind>();
        wind.forceOverDistance = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        return wind;
    }

    static T Bubble<T>(string name, Transform prefabs) where T : Bubble
    {
        var go = Obj(name, prefabs);
        var binding = go.AddComponent<BubbleBinding>();
        binding.rb = go.AddComponent<Rigidbody>();
        binding.rb.useGravity = false;
        binding.speedOverTime = new AnimationCurve(new Keyframe(0, 30), new Keyframe(0.1f, 30), new Keyframe(0.15f, 0));
        (binding.spawnClip, binding.destroyClip) = (new AudioClip("spawn"), new AudioClip("burst"));
        var body = go.AddComponent<SphereCollider>();
        body.isTrigger = true;
        var bubble = go.AddComponent<T>();
        bubble.binding = binding;
        if (bubble is BubbleContainer container) container.body = body;
        return bubble;
    }
}
