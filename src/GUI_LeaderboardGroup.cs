/*
 * Holds the username and score text meshes of one leaderboard row; the leaderboard controller
 * fills them in.
 */
using UnityEngine;

public class GUI_LeaderboardGroup : MonoBehaviour
{
    public TextMesh TextUsername;
    public TextMesh TextScore;

	private void Start()
	{
	}
}
