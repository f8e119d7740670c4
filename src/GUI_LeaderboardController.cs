/*
 * Fills the leaderboard with ten placeholder rows and adds three heading labels, each cloned from
 * the LeaderboardLabel prefab.
 */
using UnityEngine;

public class GUI_LeaderboardController : MonoBehaviour
{
    public Transform ItemsParent;
	public GameObject       LeaderboardGroup;
	
	/// <summary>
	/// Needs at least three entries; indexes 0 to 2 are used.
	/// </summary>
	public Transform[] LabelParent;
    public TextMesh LeaderboardLabel;
	
	private void Start()
	{
		// Rows are 0.6 units apart: the last row (i = 9) sits at y = -5.4 and reads "10.
		// SamplePlayer" with a score of 1000.
		for (int i = 0; i < 10; i++)
		{
			GameObject newGroup = (GameObject)Instantiate(LeaderboardGroup, new Vector3(0, 0, 0), Quaternion.identity);
			newGroup.transform.parent = ItemsParent;
			newGroup.transform.localPosition = new Vector3(0, i * -0.6f, 0);
			newGroup.GetComponent<GUI_LeaderboardGroup>().TextScore.text = "1000";
			newGroup.GetComponent<GUI_LeaderboardGroup>().TextUsername.text = (i + 1) + ". SamplePlayer";
		}
		
		TextMesh newLabel = (TextMesh)Instantiate(LeaderboardLabel, new Vector3(0, 0, 0), Quaternion.identity);
		newLabel.transform.parent = LabelParent[0];
		newLabel.transform.localPosition = new Vector3(0, 0, 0);
		newLabel.transform.localScale = new Vector3(0.21f, 0.21f, 0.21f);
		newLabel.text = "Friends";
		
		newLabel = (TextMesh)Instantiate(LeaderboardLabel, new Vector3(0, 0, 0), Quaternion.identity);
		newLabel.transform.parent = LabelParent[1];
		newLabel.transform.localPosition = new Vector3(0, 0, 0);
		// This label uses a slightly larger scale than the other two.
		newLabel.transform.localScale = new Vector3(0.2322838f, 0.2322838f, 0.2322838f);
		newLabel.text = "Leaderboard";
		
		newLabel = (TextMesh)Instantiate(LeaderboardLabel, new Vector3(0, 0, 0), Quaternion.identity);
		newLabel.transform.parent = LabelParent[2];
		newLabel.transform.localPosition = new Vector3(0, 0, 0);
		newLabel.transform.localScale = new Vector3(0.21f, 0.21f, 0.21f);
		newLabel.text = "Score";
	}
}
