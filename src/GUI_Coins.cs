/*
 * Plays a coin sound, then after three seconds fades the object out over one second and destroys
 * it.
 */
using UnityEngine;

public class GUI_Coins : MonoBehaviour
{


    void Start()
    {
        SoundController.Instance.PlayChing();
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "delay", 3f, "time", 1f, "oncomplete", "DestroyCoins", "oncompletetarget", gameObject));
    }

    private void DestroyCoins()
    {
        Destroy(gameObject);
    }
}
