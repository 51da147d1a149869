/*
 * Builds what the Unity editor's scene and prefabs would hold, wired as the scene file would wire
 * them, then starts the NetworkManager as host with one player a name: the first for the local
 * client, the others for remote clients. The tests build the same scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Stands in for the editor's scene: prefabs are built and kept out of the scene, scene objects are
/// wired to them, and the host then spawns the players. Program and the tests read the public
/// fields.
/// </summary>
public class GameScene
{
    public NetworkManager manager;
    public List<GameObject> players = new();
    public Transform scoreboardList;
    public RoomListItem roomRow;

    /// <summary>
    /// With no names, one unnamed local player is still spawned. With "Alice", "Bob", Alice is the
    /// local player and Bob a remote one, in that order in players.
    /// </summary>
    public GameScene(params string[] names)
    {
        // Prefab and new GameObject both add to the engine's static roots, so the reset must come
        // first or a previous scene's objects would keep running.
        Engine.Reset();
        // A prefab is not live, so the AddComponent calls on it wake nothing; only the copies made
        // by Instantiate get Awake and frame messages.
        GameObject projectile = Engine.Prefab("Projectile");
        Projectile shot = projectile.AddComponent<Projectile>();
        shot.rb = projectile.AddComponent<Rigidbody2D>();
        shot.localColor = new Color(1, 1, 0);
        AddCollider(projectile, 0.5f, true);
        projectile.AddComponent<SpriteRenderer>();
        projectile.AddComponent<SelfDestruct>();

        GameObject plankton = Engine.Prefab("Plankton");
        AddCollider(plankton, 0.25f, true);
        plankton.AddComponent<SpriteRenderer>();
        plankton.AddComponent<Plankton>();

        GameObject playerCamera = Engine.Prefab("Player Camera");
        playerCamera.AddComponent<Camera>();
        playerCamera.AddComponent<CameraFollow>();

        // References to objects inside this hierarchy (projectileSpawn, newHealthBar,
        // healthBarRect) are pointed at each copy's own children by Instantiate, while projectile,
        // plankton and playerCamera stay shared references to the prefabs.
        GameObject player = Engine.Prefab("Player");
        player.tag = "Player";
        AddCollider(player, 0.5f, false);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.rb = player.AddComponent<Rigidbody2D>();
        controller.speed = 5;
        controller.speedDecreaseUponEat = 1;
        controller.projectile = projectile;
        controller.projectileSpawn = AddChild(player, "Projectile Spawn").transform;
        // Local position, so the spawn point sits 0.6 units along the player's own up and turns
        // with it.
        controller.projectileSpawn.localPosition = new Vector3(0, 0.6f, 0);
        Health health = player.AddComponent<Health>();
        health.hasHealthBar = true;
        health.newHealthBar = AddChild(player, "Health Bar");
        health.healthBarRect = health.newHealthBar.AddComponent<RectTransform>();
        health.healthBarRect.sizeDelta = new Vector2(2, 0.2f);
        health.planktonGO = plankton;
        player.AddComponent<PlayerScore>();
        player.AddComponent<PlayerNetworkStart>().cam = playerCamera;
        player.AddComponent<PlayerUsername>();
        // The same SpriteRenderer whose color Program prints as the player's colour.
        player.AddComponent<RandomColor>().graphics = player.AddComponent<SpriteRenderer>();
        player.AddComponent<SyncPosition>();
        player.AddComponent<SyncRotation>();

        GameObject item = Engine.Prefab("Player Scoreboard Item");
        var itemRow = item.AddComponent<PlayerScoreboardItem>();
        // These fields are private, so they are set through reflection as the scene file would set
        // them.
        SetField(itemRow, "usernameText", AddText(item, "Username"));
        SetField(itemRow, "scoreText", AddText(item, "Score"));

        // Objects made from here on stand in the scene, so each AddComponent wakes its component
        // at once, in the order of these lines.
        new GameObject("Scene Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        GameObject network = new GameObject("Network Manager");
        manager = network.AddComponent<NetworkManager>();
        manager.playerPrefab = player;
        network.AddComponent<HostGame>();
        network.AddComponent<Disconnecting>();
        new GameObject("Plankton Spawner").AddComponent<SpawnPlankton>().planktonPrefab = plankton;
        // With no parent the text stays at the scene root, where GameObject.Find("Text Latency")
        // reaches it by name.
        AddText(null, "Text Latency");
        GameObject ui = new GameObject("Player UI");
        GameObject board = AddChild(ui, "Scoreboard");
        // The board is deactivated before Scoreboard is added, so Scoreboard gets no Awake until
        // the board is activated, when Activate wakes it.
        board.SetActive(false);
        Scoreboard scoreboard = board.AddComponent<Scoreboard>();
        SetField(scoreboard, "playerScoreboardItem", item);
        SetField(scoreboard, "playerScoreboardList", scoreboardList = AddChild(board, "Player List").transform);
        SetField(ui.AddComponent<PlayerUI>(), "scoreBoard", board);
        GameObject row = new GameObject("Room List Item");
        roomRow = row.AddComponent<RoomListItem>();
        SetField(roomRow, "roomNameText", AddText(row, "Room Name"));
        SetField(roomRow, "roomSizeText", AddText(row, "Room Size"));

        // StartHost sets the server flag before any player exists, so every spawned player already
        // sees isServer as true.
        manager.StartHost();
        for (int i = 0; i < Math.Max(names.Length, 1); i++)
        {
            players.Add(manager.AddPlayer(i == 0));
            if (i < names.Length)
            {
                // Setup runs after Instantiate has woken the copy, so it acts on a live player.
                players[i].GetComponent<PlayerUsername>().Setup(names[i]);
            }
        }
    }

    /// <summary>
    /// A null parent leaves the child at the scene root. Under a prefab, the child moves out of the
    /// roots into the prefab's children, so it is out of the scene too.
    /// </summary>
    static GameObject AddChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent?.transform;
        return child;
    }

    static Text AddText(GameObject parent, string name) => AddChild(parent, name).AddComponent<Text>();

    // The texts of a row's children, in order.
    public static string[] Texts(Transform parent) => parent.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToArray();

    static void AddCollider(GameObject target, float radius, bool isTrigger)
    {
        Collider2D circle = target.AddComponent<Collider2D>();
        circle.radius = radius;
        circle.isTrigger = isTrigger;
    }

    // A private [SerializeField] field, set as the scene file sets it.
    static void SetField(object target, string field, object value)
    {
        // GetField with NonPublic finds only fields declared on the runtime type itself, so a
        // misspelled or inherited name gives null and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
