/*
 * Stand-in for UNet's matchmaker types (UnityEngine.Networking.Match): no matchmaking service.
 */
namespace UnityEngine.Networking.Match;

public class NetworkMatch : MonoBehaviour
{
}

public class MatchInfoSnapshot
{
    public string name;
    public int currentSize;
    public int maxSize;
}
