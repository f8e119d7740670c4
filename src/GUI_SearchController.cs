/*
 * Creates two text labels at start: a clone of the SearchLabel prefab under SearchLabelParent
 * showing search instructions, and a copy of that clone under LabelFriendsAvailableParent reading
 * Friends.
 */
using UnityEngine;

public class GUI_SearchController : MonoBehaviour
{
    public Transform SearchLabelParent;
    public Transform LabelFriendsAvailableParent;

    public TextMesh SearchLabel;
    // Use this for initialization
    void Start()
    {
        // SearchLabel is overwritten with the clone, so the second Instantiate copies the clone;
        // both labels get the same fixed scale.
        SearchLabel = (TextMesh)Instantiate(SearchLabel, new Vector3(0, 0, 0), Quaternion.identity);
        SearchLabel.transform.parent = SearchLabelParent;
        SearchLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
        SearchLabel.transform.localScale = new Vector3(0.2150838f, 0.2150838f, 0.2150838f);
        SearchLabel.text = "Search for a friend by username";
        TextMesh LabelFriendsAvailable = (TextMesh)Instantiate(SearchLabel, new Vector3(0, 0, 0), Quaternion.identity);
        LabelFriendsAvailable.transform.parent = LabelFriendsAvailableParent;
        LabelFriendsAvailable.transform.localPosition = new Vector3(0f, 0f, 0f);
        LabelFriendsAvailable.transform.localScale = new Vector3(0.2150838f, 0.2150838f, 0.2150838f);
        LabelFriendsAvailable.text = "Friends";
    }
}
