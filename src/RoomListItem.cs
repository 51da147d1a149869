/*
 * Shows one match's name and occupancy in a list row, and hands that match back to the caller's
 * callback when JoinRoom is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking.Match;

public class RoomListItem : MonoBehaviour
{
    public delegate void JoinRoomDelegate(MatchInfoSnapshot _match);
    JoinRoomDelegate joinRoomCallback;

    [SerializeField]
    Text roomNameText;
    [SerializeField]
    Text roomSizeText;

    MatchInfoSnapshot match;

    /// <summary>
    /// Setup must run before JoinRoom, which invokes the stored callback with the stored match.
    /// </summary>
    public void Setup(MatchInfoSnapshot _match, JoinRoomDelegate _joinRoomCallback)
    {
        match = _match;
        joinRoomCallback = _joinRoomCallback;

        roomNameText.text = match.name;
        // For example, "3 / 8".
        roomSizeText.text = match.currentSize + " / " + match.maxSize;
    }

    public void JoinRoom ()
    {
        joinRoomCallback.Invoke(match);
    }


}
