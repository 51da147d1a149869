/*
 * Each time the scoreboard is enabled, it builds one row per Player-tagged object showing its name
 * and score, and it destroys every row when disabled. This way each opening shows current values.
 */
using UnityEngine;

public class Scoreboard : MonoBehaviour {

	[SerializeField]
	GameObject playerScoreboardItem;
	[SerializeField]
	Transform playerScoreboardList;

	void OnEnable()
	{
		UpdateScoreboard();

		foreach (Transform child in playerScoreboardList)
		{
			// Sets every row back to unit scale after it has been instantiated under the list.
			child.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}

    void OnDisable()
	{
		foreach (Transform child in playerScoreboardList) 
		{
			Destroy(child.gameObject);
		}
	}

	void UpdateScoreboard()
	{
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject player in players)
        {
            GameObject itemGO = Instantiate(playerScoreboardItem, playerScoreboardList);
            PlayerScoreboardItem item = itemGO.GetComponent<PlayerScoreboardItem>();
            if (item != null)
            {
                // Expects every Player-tagged object to carry a PlayerScore component.
                item.Setup(player.name, player.GetComponent<PlayerScore>().score);
            }
        }
    }
}
