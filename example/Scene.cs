// The game's scene, built as Unity would load it: every object under one inactive root that is
// activated once every field is set, and the prefabs under a second inactive object. A button is an
// object with a Text label; pressing it calls what its onClick would hold. No art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every game object in code under an inactive Scene root, with the fish and other prefabs
/// under an inactive Prefabs object, then activates the root so every Awake runs with all fields
/// already set. Buttons are Text objects registered by name with a click action, which press runs
/// only while the button is active in the hierarchy. screen prints the visible texts.
/// </summary>
public class Scene
{
    /// <summary>
    /// Keyed by the name given to button; a later button with the same name replaces the earlier
    /// one.
    /// </summary>
    readonly Dictionary<string, (GameObject go, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    public Scene()
    {
        // Marks every earlier object dead and empties the engine's lists, so a second Scene starts
        // from nothing.
        Engine.Clear();
        var prefabs = new GameObject("Prefabs");
        // Inactive, so the prefab components get no Awake or Start and the finders skip them; only
        // clones made by Instantiate run.
        prefabs.SetActive(false);
        var p = prefabs.transform;
        var root = new GameObject("Scene");
        root.SetActive(false);
        var r = root.transform;

        make("GameManager", r).AddComponent<GameManager>().offlineGet = 10;

        var hook = make("Hook", r);
        hook.tag = "Hook";
        hook.AddComponent<Rigidbody2D>().gravityScale = 0;
        // Starts disabled, so the hook neither collides nor answers OverlapPoint until it is
        // enabled.
        box(hook, 0.5f, 0.5f).enabled = false;
        make("line", hook.transform);
        var hm = hook.AddComponent<HookManager>();
        hm.depthText = make("depthText", hook.transform);
        hm.depthText.AddComponent<TextMesh>();
        hm.length = 30;
        hm.maxCount = 3;
        hm.addLength = 10;
        hm.addCount = 1;
        var cam = make("Main Camera", r);
        cam.AddComponent<Rigidbody2D>().gravityScale = 0;
        hm.mainCamera = cam.AddComponent<Camera>();
        // A trigger: collisions skip it, but OverlapPoint still finds it, so presses inside its
        // 6×10 box reach it.
        box(make("background", r), 6, 10).isTrigger = true;
        foreach (float x in new[] { -1, 1 })
        {
            // Walls at x = ±(edgeX + 1.2), 2000 high and centred at y = -1000, so they reach from
            // 0 down to -2000; having no body, they bounce fish back in x.
            var edge = make("Edge", r, x * (hm.edgeX + 1.2f), -1000);
            edge.tag = "Edge";
            box(edge, 1, 2000);
        }
        var sumText = make("textSumMoney", r, -1, 4);
        sumText.AddComponent<TextMesh>();

        var menu = make("Menu", r);
        button("length", menu, "+10m 100", () => hm.buyLength(100));
        button("count", menu, "+1 200", () => hm.buyCount(200));
        var score = make("Score", r);
        var show = text("textShowMoney", score, "");
        var nice = text("textNiceFishing", score, "Nice fishing");
        // Zero x scale keeps both out of screen until they are scaled up.
        show.transform.localScale = nice.transform.localScale = Vector3.zero;
        var collect = make("ScoreColletBtn", score.transform);
        // Inactive, so press refuses its buttons until the panel is activated.
        collect.SetActive(false);
        collectButton("collect", collect, "x1", () => ScoreManager.instance.addSumMoney());
        collectButton("double", collect, "x2", () => ScoreManager.instance.addSumMoney2());
        var inGame = make("InGame", r);
        var inGameText = text("inGameText", inGame, "");
        var offline = make("OfflineGet", r);
        offline.SetActive(false);
        text("Text_offlineMoney", offline, "");
        collectButton("offline", offline, "x1", () => ScoreManager.instance.addOfflineMoney());
        collectButton("offline2", offline, "x2", () => ScoreManager.instance.addOfflineMoney2());
        var setting = button("setting", root, "settings", () => { foreach (Transform t in UIManager.instance.SettingBtn.transform) t.gameObject.SetActive(true); });
        // Renamed after registering, so press still knows it as "setting".
        setting.name = "SettingBtn";
        text("sound", setting, "sound").SetActive(false);
        text("music", setting, "music").SetActive(false);

        var sm = make("ScoreManager", r).AddComponent<ScoreManager>();
        sm.textSumMoney = sumText;
        sm.textShowMoney = show;
        sm.textNiceFishing = nice;
        var ui = make("UIManager", r).AddComponent<UIManager>();
        ui.Menu = menu;
        ui.Score = score;
        ui.ScoreColletBtn = collect;
        ui.InGame = inGame;
        ui.OfflineGet = offline;
        ui.SettingBtn = setting;
        make("InGameManager", r).AddComponent<InGameManager>().inGameText = inGameText.GetComponent<Text>();
        var fc = make("FishCreater", r).AddComponent<FishCreater>();
        // Depth ranges in metres: the small fish from 10 to 40, the big one from 20 to 1000; only
        // the big one can be rated.
        fc.fishes = new[] { fish("fish", p, 10, new Vector2(10, 40), false), fish("bigFish", p, 30, new Vector2(20, 1000), true) };
        // Clones go under the creator, where destroyFish finds them.
        fc.parent = fc.transform;
        var priceText = prefab<PriceTextManager>("priceText", p);
        priceText.AddComponent<TextMesh>();
        make("PriceTextCreater", r).AddComponent<PriceTextCreater>().priceText = priceText;
        var lc = make("LiHuaCreater", r).AddComponent<LiHuaCreater>();
        lc.lihua = prefab<LiHuaManager>("lihua", p);
        lc.parent = lc.transform;
        make("lightBoomCreater", r).AddComponent<lightBoomCreater>().lightBoom = prefab<lightBoomManager>("lightBoom", p);
        var qc = make("QiPaoCreater", r).AddComponent<QiPaoCreater>();
        qc.qipao = prefab<QiPaoManager>("qipao", p);
        qc.parent = qc.transform;
        var rod = make("shuaigan", r);
        rod.AddComponent<Animator>();
        rod.AddComponent<shuaiganAction>();
        make("wave", r).AddComponent<WaveManager>();
        make("image", r).AddComponent<imagRotate>();
        // Created after the background, so OverlapPoint, which takes the last hit, picks these
        // boxes over it where they overlap.
        box(make("Test", r, 2, 4), 1, 1).gameObject.AddComponent<Test>();
        box(make("Test2", r, -2, 4), 1, 1).gameObject.AddComponent<Test2>();
        root.SetActive(true);
    }

    // Presses a shown button; false when it is not shown.
    public bool press(string name)
    {
        // A registered button under an inactive parent, such as a hidden panel, counts as not
        // shown.
        if (!buttons.TryGetValue(name, out var b) || !b.go.activeInHierarchy)
            return false;
        b.click();
        return true;
    }

    // Every shown Text and TextMesh, one a line as "name: text".
    public static string screen() => string.Concat(UnityEngine.Object.FindObjectsOfType<Component>()
        .Where(c => (c is Text || c is TextMesh) && c.transform.localScale.x != 0)
        .Select(c => c.name + ": " + (c is Text t ? t.text : ((TextMesh)c).text) + "\n"));

    /// <summary>
    /// x and y are world coordinates, set after parenting, so the parent's position is not added.
    /// </summary>
    static GameObject make(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Width and height are the full size, centred on the object.
    /// </summary>
    static Collider2D box(GameObject go, float width, float height)
    {
        var c = go.AddComponent<Collider2D>();
        c.size = new Vector2(width, height);
        return c;
    }

    static GameObject text(string name, GameObject parent, string s)
    {
        var go = make(name, parent.transform);
        go.AddComponent<Text>().text = s;
        return go;
    }

    GameObject button(string name, GameObject parent, string label, Action click)
    {
        var go = text(name, parent, label);
        buttons[name] = (go, click);
        return go;
    }

    // A collect button: the money first, then back to the menu.
    void collectButton(string name, GameObject parent, string label, Action money) =>
        button(name, parent, label, () => { money(); GameManager.instance.backToMenu(); });

    /// <summary>
    /// Built under Prefabs, so T gets no Awake until Instantiate makes a clone.
    /// </summary>
    static GameObject prefab<T>(string name, Transform parent) where T : MonoBehaviour, new()
    {
        var go = make(name, parent);
        go.AddComponent<T>();
        return go;
    }

    static GameObject fish(string name, Transform parent, int value, Vector2 depth, bool canRate)
    {
        var go = make(name, parent);
        go.tag = "Fish";
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        box(go, 1, 0.5f);
        // Disabled, so physics moves the fish as a free body until the hinge is enabled with a
        // connected body.
        go.AddComponent<HingeJoint2D>().enabled = false;
        make("normal", go.transform);
        make("golden", go.transform).SetActive(false);
        make("light", go.transform);
        var fm = go.AddComponent<FishManager>();
        fm.value = value;
        fm.depth = depth;
        fm.canRate = canRate;
        // Rating is also limited to 30 to 1000 m, on top of the fish's own depth range.
        fm.rateDepth = new Vector2(30, 1000);
        fm.gravity = 1;
        return go;
    }
}
