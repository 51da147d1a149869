/*
 * A test a job of shared/jobs.md, with the rules it rests on, through the scene that host/ builds.
 * The engine stand-in's state is static, so the tests run one at a time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    GameScene scene;
    /// <summary>
    /// The index follows the order of the names given to GameScene.
    /// </summary>
    GameObject alice => scene.players[0];
    GameObject bob => scene.players[1];

    // Alice local at the origin, Bob remote at (0, 30), away from any plankton; cursor centred.
    void Start(int plankton = 0)
    {
        scene = new GameScene("Alice", "Bob");
        // Set before any frame runs, so before the engine first sends the spawner Start.
        Object.FindObjectOfType<SpawnPlankton>().amountSpawned = plankton;
        bob.transform.position = new Vector3(0, 30, 0);
        // Calls Bob's private command method directly with his new position; the host runs
        // commands in place.
        Call(bob.GetComponent<SyncPosition>(), "CmdProvidePositionToServer", bob.transform.position);
        // One frame with the cursor at the screen centre, x 400.
        Run(1, 400);
    }

    /// <summary>
    /// A negative cursorX keeps the last cursor, so Run(8) in Shoot leaves it where it was.
    /// </summary>
    static void Run(int frames, float cursorX = -1)
    {
        Input.mousePosition = cursorX < 0 ? Input.mousePosition : new Vector3(cursorX, 300, 0);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    // Alice holds fire until her first projectile flies.
    GameObject Shoot()
    {
        Input.SetKey(KeyCode.Mouse0, true);
        Run(8);
        Input.SetKey(KeyCode.Mouse0, false);
        // Single throws unless exactly one projectile is in the scene after 8 frames of holding
        // fire.
        return With<Projectile>().Single();
    }

    /// <summary>
    /// Only objects active in the scene count, so prefabs, which sit outside the roots, are never
    /// found.
    /// </summary>
    static GameObject[] With<T>() where T : class => Engine.Objects.Where(o => o.GetComponent<T>() != null).ToArray();

    static object Field(object target, string name) => target.GetType().GetField(name, Private).GetValue(target);

    static void Call(object target, string name, object arg) => target.GetType().GetMethod(name, Private).Invoke(target, new[] { arg });

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual}");

    [Fact]
    public void StartSpawnsNamedPlayersAndTheLocalCamera()
    {
        Start();
        Assert.Equal(new[] { "Alice", "Bob" }, scene.players.Select(p => p.name));
        Assert.True(alice.GetComponent<PlayerController>().isLocalPlayer);
        Assert.False(bob.GetComponent<PlayerController>().isLocalPlayer);
        Assert.Null(GameObject.Find("Scene Camera"));
        // x 460 is one unit right of centre at 60 pixels a unit; after 10 frames the camera is
        // expected to sit at Alice's position with z -10.
        Run(10, 460);
        Near(alice.transform.position + new Vector3(0, 0, -10), alice.GetComponent<PlayerController>().cam.transform.position);
    }

    [Fact]
    public void LocalPlayerTurnsAndGlidesTowardTheCursor()
    {
        Start();
        // x 580 is (580 - 400) / 60 = 3 units right. Facing it means up is (1, 0, 0), an angle of
        // 270, and one frame at speed 5 moves 5 × 0.02 = 0.1.
        Run(1, 580);
        Assert.Equal(270, alice.transform.eulerAngles.z, 2);
        Near(new Vector3(1, 0, 0), alice.transform.up);
        Near(new Vector3(0.1f, 0, 0), alice.transform.position);
        Near(new Vector3(0, 30, 0), bob.transform.position);
    }

    [Fact]
    public void HoldingFireHalvesSpeedAndFiresAtFireRate()
    {
        Start();
        Input.SetKey(KeyCode.Mouse0, true);
        Run(4);
        // 2.5 is half the prefab's speed of 5. No projectile after 4 frames, one after 7, and two
        // after 12 more.
        Assert.Equal(2.5f, alice.GetComponent<PlayerController>().speed);
        Assert.Empty(With<Projectile>());
        Run(3);
        Near(new Vector3(0.2f, 0.2f, 1), Assert.Single(With<Projectile>()).transform.localScale);
        Run(12);
        Assert.Equal(2, With<Projectile>().Length);
    }

    [Fact]
    public void ProjectileFliesAlongItsFacingUntilOutOfRange()
    {
        Start();
        Transform shot = Shoot().transform;
        float y = shot.position.y;
        Run(1);
        // 0.2 units a frame is 10 units a second at 0.02 seconds a frame; 25 frames later the
        // projectile is gone.
        Assert.Equal(y + 0.2f, shot.position.y, 3);
        Run(25);
        Assert.Empty(With<Projectile>());
    }

    [Fact]
    public void ProjectileHitsAnotherPlayerButNeverItsShooter()
    {
        Start();
        alice.transform.position = new Vector3(0, 27, 0);
        // The projectile is placed on Alice's own centre, 3 units below Bob, so the first frame
        // checks that the shooter is not hit.
        Shoot().transform.position = alice.transform.position;
        Run(1);
        Assert.Equal(100, alice.GetComponent<Health>().health);
        Run(20);
        Assert.Empty(With<Projectile>());
        Assert.Equal(50, bob.GetComponent<Health>().health);
        // The bar's full width of 2 × 50 / 100 health gives 1.
        Assert.Equal(1, bob.GetComponent<Health>().healthBarRect.sizeDelta.x, 3);
    }

    [Fact]
    public void HealthRegeneratesAfterTheLastHitAndADefeatedPlayerRespawns()
    {
        Start();
        Health health = alice.GetComponent<Health>();
        health.TakeDamage(10);
        Run(100);
        health.TakeDamage(30);
        // The second hit lands at frame 100; 149 frames later (2.98 s) health is still 60, and
        // after 151 (3.02 s) it is back at 100.
        Run(149);
        Assert.Equal(60, health.health);
        Run(2);
        Assert.Equal(100, health.health);
        alice.transform.position = new Vector3(5, 5, 0);
        alice.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
        // The defeat is checked straight after TakeDamage, with no frame run: Alice is back at the
        // origin with zero velocity, and four plankton lie on the corners of the unit square below
        // and left of it.
        health.TakeDamage(100);
        Near(Vector3.zero, alice.transform.position);
        Near(Vector3.zero, alice.GetComponent<Rigidbody2D>().velocity);
        Assert.All(With<Plankton>(), p => Assert.True(p.transform.position.x is -1 or 0 && p.transform.position.y is -1 or 0));
        Assert.Equal(4, With<Plankton>().Length);
        Run(1);
        // After one frame the bar is expected 0.8 units above the player.
        Near(alice.transform.position + new Vector3(0, 0.8f, 0), health.newHealthBar.transform.position);
    }

    [Fact]
    public void PlanktonFieldRefillsToAmountSpawnedAndNoFurther()
    {
        Start(50);
        GameObject[] field = With<Plankton>();
        Assert.Equal(field.Length, Object.FindObjectOfType<SpawnPlankton>().planktonCount);
        Assert.InRange(field.Length, 49, 50);
        // Every spawned plankton lies within 27 units of the origin.
        Assert.All(field, p => Assert.True(p.transform.position.magnitude < 27));
        // Two plankton are moved onto Alice; 350 frames (7 s) later the field is back at exactly
        // 50.
        field[0].transform.position = field[1].transform.position = alice.transform.position;
        Run(350);
        Assert.Equal(50, With<Plankton>().Length);
        Assert.Equal(50, Object.FindObjectOfType<SpawnPlankton>().planktonCount);
    }

    [Fact]
    public void EatingPlanktonScoresAndSlowsThePlayerForGood()
    {
        Start();
        SpawnPlankton spawner = Object.FindObjectOfType<SpawnPlankton>();
        // This plankton is made outside the spawner, so eating it is expected to bring the
        // spawner's count to -1.
        Object.Instantiate(spawner.planktonPrefab, Vector3.zero, Quaternion.identity);
        Run(5);
        Assert.Equal(-1, spawner.planktonCount);
        Assert.Equal(1, alice.GetComponent<PlayerScore>().score);
        // Speed goes from 5 to 4.8 after one plankton and is not restored.
        Assert.Equal(4.8f, alice.GetComponent<PlayerController>().speed, 4);
    }

    [Fact]
    public void ServerKeepsItsOwnScoreWhenAClientReportsAnother()
    {
        Start();
        PlayerScore score = alice.GetComponent<PlayerScore>();
        score.score = 3;
        // The server's value of 3 is expected to stand against the reported 7.
        Call(score, "CmdTellServerMyPlayerScore", 7);
        Assert.Equal(3, score.score);
    }

    [Fact]
    public void ScoreboardShowsARowPerPlayerWhileTabIsHeld()
    {
        Start();
        bob.GetComponent<PlayerScore>().score = 2;
        Input.SetKey(KeyCode.Tab, true);
        Run(1);
        // One row per player in players order, each row's texts being name then score.
        Assert.Equal(new[] { "Alice", "0", "Bob", "2" }, scene.scoreboardList.Cast<Transform>().SelectMany(GameScene.Texts));
        Input.SetKey(KeyCode.Tab, false);
        Run(1);
        Assert.Empty(scene.scoreboardList);
    }

    [Fact]
    public void EachPlayerGetsARandomColour()
    {
        Start();
        Color colour = alice.GetComponent<SpriteRenderer>().color;
        // Each channel of the colour is expected to lie between 0.3 and 1.
        Assert.All(new[] { colour.r, colour.g, colour.b }, c => Assert.InRange(c, 0.3f, 1f));
        Assert.NotEqual(colour, bob.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void LocalPlayerSendsItsMovesAndRemoteCopiesGlideToTheSyncedValues()
    {
        Start();
        scene.manager.client.rtt = 42;
        Run(3, 580);
        // Three frames at 0.1 units a frame put Alice at x 0.3, so the synced x is expected
        // between 0.15 and 0.3.
        Assert.InRange(((Vector3)Field(alice.GetComponent<SyncPosition>(), "syncPos")).x, 0.15f, 0.3f);
        Assert.Equal(270, ((Quaternion)Field(alice.GetComponent<SyncRotation>(), "syncPlayerRotation")).eulerAngles.z, 2);
        Assert.Equal("42", GameObject.Find("Text Latency").GetComponent<Text>().text);
        bob.transform.position = new Vector3(2, 30, 0);
        Run(1);
        // Bob was last synced at x 0; moved by hand to x 2, he is expected to glide back 0.6 units
        // in one frame, to 1.4.
        Near(new Vector3(1.4f, 30, 0), bob.transform.position);
    }

    [Fact]
    public void MatchmakerStartsAndRoomNameIsKept()
    {
        Start();
        Assert.NotNull(scene.manager.matchMaker);
        HostGame host = scene.manager.GetComponent<HostGame>();
        host.SetRoomName("Ocean");
        Assert.Equal("Ocean", Field(host, "roomName"));
        // Disconnecting's private netManager is expected to be the same manager the scene built.
        Assert.Same(scene.manager, Field(scene.manager.GetComponent<Disconnecting>(), "netManager"));
    }

    [Fact]
    public void RoomListRowShowsTheMatchAndJoinsIt()
    {
        Start();
        var match = new MatchInfoSnapshot { name = "Ocean", currentSize = 2, maxSize = 6 };
        MatchInfoSnapshot joined = null;
        // The callback records the match it is given, so JoinRoom can be checked to pass back the
        // same snapshot.
        scene.roomRow.Setup(match, m => joined = m);
        Assert.Equal(new[] { "Ocean", "2 / 6" }, GameScene.Texts(scene.roomRow.transform));
        scene.roomRow.JoinRoom();
        Assert.Same(match, joined);
    }
}
