/*
 * Gives each networked object a random light colour, held in a SyncVar, and copies it to its
 * sprite once at Start.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RandomColor : NetworkBehaviour
{
    [SyncVar(hook = "SyncColor")] Color color;

    public SpriteRenderer graphics;

    void Awake ()
    {
        // Each channel is at least 0.3, so no colour comes out near black.
        color = new Color(Random.Range(0.3f, 1f), Random.Range(0.3f, 1f), Random.Range(0.3f, 1f));

    }
	
	void Start () {
        graphics.color = color;
    }
        

    void SyncColor(Color _color)
    {
        color = _color;
    }
}
