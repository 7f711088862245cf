/*
 * Plays the fishing game through whole sessions under xUnit. Each test builds a fresh scene with
 * start, then feeds taps, drags, focus changes and elapsed time. It then checks screen text,
 * active panels, saved PlayerPrefs and which objects are alive. Game state lives in singletons and
 * PlayerPrefs, so the constructor wipes the prefs before every test and the assembly attribute
 * turns off parallel runs. The helpers build on each other: cast opens a round, place stages a
 * single catch, fishTrip joins them into a full round trip, and away backdates the saved "Time"
 * key.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the scene that the example builds, with the input calls the example makes.
public class GameTests
{
    Scene scene;
    /// <summary>
    /// Read from the singleton on every access, so a test that restarts the scene is never holding
    /// a stale hook.
    /// </summary>
    static HookManager hook => HookManager.instance;
    static string screen => Scene.screen();

    /// <summary>
    /// xUnit makes a new instance for each test, so this wipe runs before every test, and tests
    /// that seed prefs do so afterwards.
    /// </summary>
    public GameTests() => PlayerPrefs.DeleteAll();

    /// <summary>
    /// Calling this again inside a test rebuilds the scene from whatever PlayerPrefs now hold,
    /// which is how persistence is checked.
    /// </summary>
    void start()
    {
        scene = new Scene();
        Engine.Frame();
    }

    static void cast()
    {
        Engine.Press(0, 0);
        // The tap at the origin opens a round, and the short run lets it take effect before
        // callers assert.
        Engine.Run(0.04f);
    }

    static T[] all<T>() where T : class => UnityEngine.Object.FindObjectsOfType<T>();
    /// <summary>
    /// Throws IndexOutOfRangeException when no object of type T exists.
    /// </summary>
    static T find<T>() where T : class => all<T>()[0];

    /// <summary>
    /// Fish are the children of the spawner's parent transform, so deactivated fish are still
    /// listed.
    /// </summary>
    static GameObject[] fishes() => FishCreater.instance.parent.Cast<Transform>().Select(t => t.gameObject).ToArray();

    // Leaves one still fish of value 10 on the hook's way, at the given depth.
    static FishManager place(float depth)
    {
        var f = fishes();
        // Requires a prior cast, because f[0] must exist; the other fish are hidden so only this
        // one can be caught.
        foreach (var o in f.Skip(1))
            o.SetActive(false);
        f[0].transform.position = new Vector3(0, -depth, 0);
        f[0].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        var fm = f[0].GetComponent<FishManager>();
        // Both flags are cleared so the catch is plain unless the caller sets one afterwards.
        fm.isRate = fm.isGolden = false;
        fm.value = 10;
        return fm;
    }

    // Casts, catches one fish at 20 m and lets the hook come back up.
    FishManager fishTrip()
    {
        cast();
        var fm = place(20);
        Engine.Run(10.1f);
        return fm;
    }

    /// <summary>
    /// Stores UTC time since the epoch as a TimeSpan string, moved back by the given minutes.
    /// </summary>
    static void away(double minutes) => PlayerPrefs.SetString("Time",
        (DateTime.UtcNow - new DateTime(1970, 1, 1) - TimeSpan.FromMinutes(minutes)).ToString());

    [Fact]
    public void startShowsMenuSavedTotalAndCounter()
    {
        PlayerPrefs.SetInt("sumMoney", 70);
        var log = new StringWriter();
        Console.SetOut(log);
        start();
        Assert.Empty(log.ToString());
        Assert.Contains("textSumMoney: 积分:70", screen);
        // A fresh save starts with room for 3 catches.
        Assert.Equal("0 / 3", InGameManager.instance.inGameText.text);
    }

    [Fact]
    public void castOpensGameSpawnsFishAndLowersHookAndCamera()
    {
        start();
        scene.press("setting");
        cast();
        Assert.True(UIManager.instance.InGame.activeSelf);
        Assert.DoesNotContain("sound", screen);
        Assert.True(find<Animator>().enabled);
        Assert.NotEmpty(fishes());
        // Every spawned fish is expected between 10 and 30 m down.
        Assert.All(fishes(), f => Assert.InRange(-f.transform.position.y, 10, 30));
        Engine.Run(1);
        Assert.False(find<Animator>().enabled);
        Engine.Run(2);
        // After 3 s the hook and camera have reached about -30, the starting line length.
        Assert.InRange(hook.transform.position.y, -30.01f, -29.8f);
        Assert.InRange(hook.mainCamera.transform.position.y, -30.01f, -29.8f);
    }

    [Fact]
    public void dragMovesHookSidewaysUpToTheEdge()
    {
        start();
        cast();
        Engine.Move(1, 0);
        Engine.Frame();
        // A one-unit drag moves the hook 1.6 units; a five-unit drag would pass edgeX, so the hook
        // is held at the edge.
        Assert.Equal(1.6f, hook.transform.position.x, 3);
        Engine.Move(5, 0);
        Engine.Frame();
        Assert.Equal(hook.edgeX, hook.transform.position.x, 3);
    }

    [Fact]
    public void depthShownBelowTenMetres()
    {
        start();
        var depth = hook.depthText.GetComponent<TextMesh>();
        cast();
        Assert.Equal("", depth.text);
        Engine.Run(3);
        Assert.Equal("30m", depth.text);
    }

    [Fact]
    public void risingHookCatchesTouchedFish()
    {
        start();
        cast();
        var fm = place(20);
        fm.setGolden(true);
        // The fish sits at 20 m. 5.3 s covers the dive to 30 m and the rise back through 20 m.
        Engine.Run(5.3f);
        Assert.Contains("inGameText: 1 / 3", screen);
        Assert.Contains("priceText(Clone): +10 Golden!", screen);
        Assert.NotNull(find<lightBoomManager>());
        Assert.False(fm.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(fm.GetComponent<HingeJoint2D>().enabled);
    }

    [Fact]
    public void catchLimitEndsTheRiseEarly()
    {
        start();
        hook.maxCount = 1;
        cast();
        place(25);
        Engine.Run(4.5f);
        // With maxCount 1, the first catch stops the rise while the hook is still deeper than 15
        // m.
        Assert.Equal(0, hook.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(hook.transform.position.y < -15);
        Engine.Run(3);
        Assert.True(UIManager.instance.Score.activeSelf);
    }

    [Fact]
    public void reelInTalliesTheCatch()
    {
        start();
        cast();
        var fm = place(20);
        fm.setRate(true);
        Engine.Run(10.1f);
        Assert.True(UIManager.instance.Score.activeSelf);
        Assert.True(find<Animator>().enabled);
        Assert.Empty(fishes());
        Assert.Contains("textShowMoney: +10分", screen);
        Assert.Single(all<LiHuaManager>());
        Engine.Run(1.7f);
        Assert.Contains("textNiceFishing: Nice fishing", screen);
        Assert.Contains("collect: x1", screen);
        // After the tally the caught fish sits above the surface, shrunk to zero width.
        Assert.Equal(0, fm.transform.localScale.x, 3);
        Assert.True(fm.transform.position.y > 0);
    }

    [Fact]
    public void collectAddsCatchToTotalAndReturnsToMenu()
    {
        start();
        fishTrip();
        Engine.Run(0.5f);
        Assert.True(scene.press("collect"));
        Engine.Run(1);
        // The first trip is collected as-is: 0 + 10 = 10.
        Assert.Contains("textSumMoney: 积分:10", screen);
        Assert.True(UIManager.instance.Menu.activeSelf);
        fishTrip();
        Engine.Run(0.5f);
        Assert.True(scene.press("double"));
        Engine.Run(1);
        // The second trip is doubled: 10 + 2 × 10 = 30. Once collected, the collect button no
        // longer responds.
        Assert.Contains("textSumMoney: 积分:30", screen);
        Assert.Equal(30, PlayerPrefs.GetInt("sumMoney"));
        Assert.False(scene.press("collect"));
    }

    [Fact]
    public void offlineEarningsAfterAMinuteAway()
    {
        away(0.5);
        start();
        Engine.Focus(false);
        Engine.Focus(true);
        // Half a minute away is too short for the offline panel, even after a focus cycle.
        Assert.False(UIManager.instance.OfflineGet.activeSelf);
        away(5);
        start();
        // Five minutes away is expected to give 50.
        Assert.Contains("Text_offlineMoney: +50分", screen);
        cast();
        // A cast does nothing while the offline panel is open.
        Assert.False(UIManager.instance.InGame.activeSelf);
        Assert.True(scene.press("offline2"));
        Engine.Run(1);
        // offline2 is expected to double the 50, giving 100. The 3 minutes away that follow then
        // add 30 through offline, for 130.
        Assert.Contains("textSumMoney: 积分:100", screen);
        Engine.Focus(false);
        away(3);
        Engine.Focus(true);
        Assert.True(scene.press("offline"));
        Engine.Run(1);
        Assert.Equal(130, PlayerPrefs.GetInt("sumMoney"));
        cast();
        Assert.True(UIManager.instance.InGame.activeSelf);
    }

    [Fact]
    public void upgradesSpendTheTotalAndAreKept()
    {
        PlayerPrefs.SetInt("sumMoney", 300);
        start();
        // Starting from 300, buying both upgrades is expected to spend it all. The second length
        // press, with nothing left, leaves the length at 40.
        scene.press("length");
        scene.press("count");
        Engine.Run(1);
        Assert.Contains("textSumMoney: 积分:0", screen);
        Assert.Equal("0 / 4", InGameManager.instance.inGameText.text);
        scene.press("length");
        Assert.Equal(40, hook.length);
        start();
        Assert.Equal(40, hook.length);
        Assert.Equal(4, hook.maxCount);
        Assert.Equal(0, PlayerPrefs.GetInt("sumMoney"));
    }

    [Fact]
    public void fishSwimsAndTurnsAtTheWalls()
    {
        start();
        cast();
        var f = fishes()[0];
        var body = f.GetComponent<Rigidbody2D>();
        float vx = body.velocity.x;
        // Fish swim at speed 2 and face y 180 when moving right.
        Assert.Equal(2, Math.Abs(vx), 3);
        Assert.Equal(vx > 0 ? 180 : 0, f.transform.rotation.eulerAngles.y);
        // Placing the fish 2.8 units out along its heading makes it reverse speed and flip facing
        // within 0.2 s.
        f.transform.position = new Vector3(Math.Sign(vx) * 2.8f, f.transform.position.y, 0);
        Engine.Run(0.2f);
        Assert.Equal(-vx, body.velocity.x, 3);
        Assert.Equal(vx > 0 ? 0 : 180, f.transform.rotation.eulerAngles.y);
        f.GetComponent<FishManager>().setGolden(true);
        Assert.True(f.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(f.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void effectsMoveAndLastTheirTime()
    {
        start();
        var image = find<imagRotate>().transform;
        float z = image.rotation.eulerAngles.z;
        Engine.Run(1.5f);
        // After 1.5 s there should be 70 to 80 bubbles, none above -40.
        var bubbles = find<QiPaoCreater>().transform.Cast<Transform>().ToList();
        Assert.InRange(bubbles.Count, 70, 80);
        Assert.All(bubbles, b => Assert.True(b.position.y <= -40));
        // The image turns 90 degrees in 1.5 s, with its z angle decreasing.
        Assert.Equal(90, (z - image.rotation.eulerAngles.z + 360) % 360, 1);
        var wave = find<WaveManager>().transform;
        // Just past -9.419, the wave wraps to 9.42 after one frame.
        wave.position = new Vector3(-9.419f, 0, 0);
        Engine.Frame();
        Assert.Equal(9.42f, wave.position.x, 3);
        LiHuaCreater.instance.creatLiHua();
        lightBoomCreater.instance.creatLightBoom(Vector3.zero);
        PriceTextCreater.instance.creatPriceText(Vector3.zero, "+1");
        // Price text and light boom last between 0.9 and 1.1 s. The firework outlives them, ending
        // between 1.1 and 2.1 s.
        Engine.Run(0.9f);
        Assert.Contains("priceText(Clone): +1", screen);
        Assert.Single(all<lightBoomManager>());
        Engine.Run(0.2f);
        Assert.DoesNotContain("priceText", screen);
        Assert.Empty(all<lightBoomManager>());
        Assert.Single(all<LiHuaManager>());
        Engine.Run(1);
        Assert.Empty(all<LiHuaManager>());
    }

    [Fact]
    public void debugClicksLog()
    {
        start();
        var log = new StringWriter();
        Console.SetOut(log);
        Engine.Press(2, 4);
        Engine.Frame();
        Engine.Press(-2, 4);
        Engine.Frame();
        // Taps at (2, 4) and (-2, 4) log Back and Test2 in that order.
        Assert.Equal("Back\nTest2\n", log.ToString());
    }
}
