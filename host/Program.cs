/*
 * The start: builds the scene with a player for each name given and runs it as a host, taking one
 * command a line (see README); `run N` steps N frames and prints the state.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.UI;

// Invariant culture makes float parsing and printing use '.' whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
GameScene scene = new GameScene(args);
// The Camera maps the screen centre (400, 300) onto the camera's own position.
Input.mousePosition = new Vector3(400, 300, 0);
bool listed = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    // The three padding spaces make word[1] to word[3] always exist. For example, "run" gives
    // ["run", "", "", ""], TryParse fails on the empty word, and the line is reported as not
    // known.
    string[] word = (line + "   ").Split(' ');
    if (word[0] == "mouse" && float.TryParse(word[1], out float x) && float.TryParse(word[2], out float y))
    {
        Input.mousePosition = new Vector3(x, y, 0);
    }
    else if (word[0] is "press" or "release" && Enum.TryParse(word[1], out KeyCode key))
    {
        Input.SetKey(key, word[0] == "press");
    }
    else if (word[0] == "run" && int.TryParse(word[1], out int frames))
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        PrintState();
    }
    else if (word[0] == "rtt" && int.TryParse(word[1], out int milliseconds))
    {
        scene.manager.client.rtt = milliseconds;
    }
    else if (word[0] == "room" && int.TryParse(word[2], out int current) && int.TryParse(word[3], out int max))
    {
        scene.roomRow.Setup(new MatchInfoSnapshot { name = word[1], currentSize = current, maxSize = max },
            match => Console.WriteLine($"joining {match.name} ({match.currentSize} / {match.maxSize})"));
        Console.WriteLine("room row: " + string.Join(" | ", GameScene.Texts(scene.roomRow.transform)));
        // join works only once a row has been set up, so JoinRoom never runs on an empty row.
        listed = true;
    }
    else if (line == "join" && listed)
    {
        scene.roomRow.JoinRoom();
    }
    else if (line != "")
    {
        Console.WriteLine("command not known: " + line);
    }
}

// The camera printed is players[0]'s, the local player's.
void PrintState()
{
    Console.WriteLine($"frame {Engine.frame}: plankton {Engine.Objects.Count(o => o.GetComponent<Plankton>() != null)}, "
        + $"projectiles {Engine.Objects.Count(o => o.GetComponent<Projectile>() != null)}, matchmaker {scene.manager.matchMaker != null}, "
        + $"scene camera {GameObject.Find("Scene Camera") != null}, latency {GameObject.Find("Text Latency").GetComponent<Text>().text}, "
        + $"camera {scene.players[0].GetComponent<PlayerController>().cam.transform.position}");
    foreach (GameObject player in scene.players)
    {
        PlayerController controller = player.GetComponent<PlayerController>();
        Health health = player.GetComponent<Health>();
        Console.WriteLine($"{player.name} local {controller.isLocalPlayer}: position {player.transform.position}, angle {player.transform.eulerAngles.z:F1}, "
            + $"speed {controller.speed:F2}, health {health.health}, bar {health.healthBarRect.sizeDelta.x:F2}, "
            + $"score {player.GetComponent<PlayerScore>().score}, colour {player.GetComponent<SpriteRenderer>().color}");
    }
    foreach (Transform row in scene.scoreboardList)
    {
        Console.WriteLine("scoreboard: " + string.Join(" | ", GameScene.Texts(row)));
    }
}
