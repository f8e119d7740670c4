/*
 * Maps a card's number and suit to a prefab in one of four thirteen-entry arrays set in the scene,
 * and caches the component after first finding it on the GlobalScripts object.
 */
using UnityEngine;

public class GUI_Card : MonoBehaviour
{
    private static GUI_Card instance;
    public static GUI_Card Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_Card>();
            }
            return instance;
        }
    }

    public GameObject card;
    public GameObject[] Clubs = new GameObject[13];
    public GameObject[] Spades = new GameObject[13];
    public GameObject[] Diamonds = new GameObject[13];
    public GameObject[] Hearts = new GameObject[13];

    /// <summary>
    /// Number is one-based, so 1 reads index 0 and 13 reads index 12. The result is also kept in
    /// card, so a suit outside the four cases returns the previous lookup.
    /// </summary>
    public GameObject GetCard(int number, Card.SuitTypes suit)
    {
        switch (suit)
        {
            case Card.SuitTypes.Diamonds:
                card = Diamonds[number - 1];
                break;
            case Card.SuitTypes.Hearts:
                card = Hearts [number - 1];
                break;
            case Card.SuitTypes.Clubs:
                card = Clubs [number - 1];
                break;
            case Card.SuitTypes.Spades:
                card = Spades [number - 1];
                break;
        }
        return card;

    }

}
