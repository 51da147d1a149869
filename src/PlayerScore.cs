/*
 * Holds a server-synced score. When the local player starts, it reports its score to the server,
 * which applies it only if it equals the server's own value.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerScore : NetworkBehaviour
{
    [SyncVar]
    public int score;

    public override void OnStartLocalPlayer()
    {
        GetScoreOnClient();
    }

    //Get score from clientside gameobject
    [Client]
    void GetScoreOnClient()
    {
        CmdTellServerMyPlayerScore(score);
    }

    [Command]
    void CmdTellServerMyPlayerScore(int _score)
    {
        // The score is counted on the server; a reported value that differs from it is not applied
        if (_score != score)
        {
            return;
        }
        score = _score;
    }
}
