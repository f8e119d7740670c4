/*
 * Shows face-down card backs for other players. SetCards clears the given player's parent, then
 * lays out amount backs one at a time, 0.3 apart horizontally and each 0.006 lower in z.
 */
using UnityEngine;
using System.Collections;

public class GUI_PlayerHands : MonoBehaviour
{
    public GameObject CardBackSide;
    public Transform[] PlayerCardParents = new Transform[4];
    public static GUI_PlayerHands instance;
    float XSpacing = 0.3f;
    float ZSpacing = -0.006f;

    void Awake()
    {
        // Setting the static instance in Awake lets other scripts call SetCards from their own
        // Start.
        instance = GameObject.Find("/GlobalScripts/").GetComponent<GUI_PlayerHands>();
    }

    void Start()
    {
    }

    public void SetCards(int player, int amount)
    {
        StartCoroutine(ShowCards(player, amount));
    }

    private IEnumerator ShowCards(int player, int amount)
    {
        // A player whose parent slot is unassigned gets no cards drawn.
        if (PlayerCardParents[player] != null)
        {
            foreach (Transform child in PlayerCardParents[player].transform)
            {
                // Destroy is deferred to the end of the frame, so the old backs disappear as the
                // first new one appears.
                Destroy(child.gameObject);
            }
            for (int i = 0; i < amount; i++)
            {
                GameObject guiCard = (GameObject)Instantiate(CardBackSide, Vector3.zero, Quaternion.identity);
                guiCard.transform.parent = PlayerCardParents[player];
                guiCard.transform.localRotation = Quaternion.identity;
                guiCard.transform.localPosition = new Vector3(i * XSpacing, 0, i * ZSpacing);

                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
