/*
 * At start, pushes every transform in HideObjects to local position (1000, 1000, 1000).
 */
using UnityEngine;

public class GUI_AndroidHide : MonoBehaviour {
    //VARIABLE
    public Transform[] HideObjects;

    // Use this for initialization
    void Start () {
        foreach(Transform t in HideObjects)
        {
            t.localPosition = new Vector3(1000f,1000f,1000f);
        }
	}
}
