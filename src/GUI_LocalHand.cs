/*
 * Shows the local player's hand as card objects under MyHandParent and keeps them matched to the
 * hand list in CurrentNetworkGameState. Once the game state reaches Start, four coroutines run
 * side by side: ShowCards builds one object per card, DrawLoop tweens each card into its slot,
 * OrderingLoop reorders the list as a card is dragged past a neighbour, and RemoveCardLoop moves
 * aside cards that have left the hand. CardGuiMap, keyed by card Id, ties list entries to their
 * objects for all four.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_LocalHand : PSBase
{
    private static GUI_LocalHand instance;
    public static GUI_LocalHand Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_LocalHand>();
            }
            return instance;
        }
    }

    public Transform MyHandParent;

    private Dictionary<int, GameObject> CardGuiMap = new Dictionary<int, GameObject>();
    private float XSpacingIncrement = 0.8f;
    private float XSpacing = 0.8f;
    private float ZSpacing = -0.003f;
    private float YSelectShift = 1f;
    private float ZDragShift = -0.05f;

    private IEnumerator Start()
    {
        // Waits for Start so the hand exists, then destroys any children left from an earlier hand
        // before building the new one.
        yield return StartCoroutine(GameState.Instance.WaitFor(GameStateTypes.Start));
        foreach (Transform child in MyHandParent)
        {
            Destroy(child.gameObject);
        }
        StartCoroutine(DrawLoop());
        StartCoroutine(ShowCards());
        StartCoroutine(OrderingLoop());
        StartCoroutine(RemoveCardLoop());
    }

    /// <summary>
    /// Swaps in a fresh component with the same MyHandParent, so its Start waits and builds again
    /// with an empty CardGuiMap. The old coroutines stop along with this component.
    /// </summary>
    public void Restart()
    {
        Destroy(this);
        var glh = gameObject.AddComponent<GUI_LocalHand>();
        glh.MyHandParent = MyHandParent;
    }

    /// <summary>
    /// Walks the hand list rather than the map, so selected cards come back in on-screen order.
    /// Cards that have no object yet are skipped.
    /// </summary>
    public List<Card> GetSelectedCards()
    {

        List<Card> cards = new List<Card>();
        foreach (var card in CurrentNetworkGameState.GetLocalHand().Cards)
        {
            if (CardGuiMap.ContainsKey(card.Id))
            {
                var guiCard = CardGuiMap[card.Id];
                if (guiCard.GetComponent<GUI_SelectCard>().IsSelected)
                {
                    cards.Add(card);
                }
            }
        }
        return cards;
    }

    private void UpdateCardSpacing()
    {
        // Spreads thirteen slots of width over the hand. With 13 cards the step is 0.8, with 10
        // cards it is 0.8*13/10 = 1.04, and with 8 cards it is 1.3, which is capped to 1.2. An
        // empty hand divides to infinity and is also capped.
        XSpacingIncrement = XSpacing * 13 / CurrentNetworkGameState.GetLocalHand().Cards.Count;
        if (XSpacingIncrement > 1.2f)
            XSpacingIncrement = 1.2f;

    }

    private IEnumerator ShowCards()
    {
        for (int i = 0; i < CurrentNetworkGameState.GetLocalHand().Cards.Count; i++)
        {
            Card card = CurrentNetworkGameState.GetLocalHand().Cards[i];

            GameObject guiCard = (GameObject)Instantiate(GUI_Card.Instance.GetCard(card.Number, card.Suit), Vector3.zero, Quaternion.identity);
            guiCard.transform.parent = MyHandParent.transform;
            guiCard.transform.localRotation = Quaternion.identity;
            guiCard.transform.localPosition = new Vector3(i * XSpacingIncrement, 0, i * ZSpacing);
            guiCard.AddComponent(typeof(BoxCollider));
            guiCard.AddComponent(typeof(GUI_SelectCard));
            guiCard.AddComponent(typeof(GUI_DragCard));
            CardGuiMap[card.Id] = guiCard;

            yield return new WaitForSeconds(0.05f);
        }
    }

    private IEnumerator RemoveCardLoop()
    {
        // The table hand list is compared by reference, not by contents, against the list seen at
        // start. While they differ, every half second each object whose Id is missing from the
        // local hand is parked at local x = -5.
        List<Card> prevCards = CurrentNetworkGameState.State.TableHand.Cards;
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (CurrentNetworkGameState.State.TableHand.Cards != prevCards)
            {
                var cards = new Dictionary<int, Card>();
                foreach (var card in CurrentNetworkGameState.GetLocalHand().Cards)
                {
                    cards[card.Id] = card;
                }
                foreach (var kv in CardGuiMap)
                {
                    if (!cards.ContainsKey(kv.Key))
                    {
                        var t = kv.Value.transform;
                        if (t.localPosition.x != -5)
                        {
                            var pos = t.localPosition;
                            pos.x = -5;
                            t.localPosition = pos;
                        }
                    }
                }
            }

        }
    }

    private IEnumerator DrawLoop()
    {
        while (true)
        {
            yield return 0;
            UpdateCardSpacing();

            for (int i = 0; i < CurrentNetworkGameState.GetLocalHand().Cards.Count; i++)
            {
                Card card = CurrentNetworkGameState.GetLocalHand().Cards[i];
                if (CardGuiMap.ContainsKey(card.Id))
                {
                    var guiCard = CardGuiMap[card.Id];
                    // A dragged card is only lifted to ZDragShift so it draws in front;
                    // GUI_DragCard moves its x.
                    if (guiCard.GetComponent<GUI_DragCard>().IsDragging)
                        {
                            var pos = guiCard.transform.localPosition;
                            pos.z = ZDragShift;
                            guiCard.transform.localPosition = pos;

                        }
                    else
                    {
                        var pos = guiCard.transform.localPosition;
                        // Depth follows list position, with each card 0.003 lower in z than its
                        // left neighbour. Later cards therefore overlap earlier ones and win the
                        // lower-z tie-break in the pointer handlers.
                        pos.z = (i * ZSpacing);
                        guiCard.transform.localPosition = pos;

                        Vector3 targetLocalPosition = new Vector3(i * XSpacingIncrement, 0f, pos.z);

                        if (guiCard.GetComponent<GUI_SelectCard>().IsSelected)
                        {
                            targetLocalPosition.y = YSelectShift;
                        }

                        // Tweens only when the card is more than 0.001 from its slot, which is
                        // raised by YSelectShift when the card is selected; MoveUpdate eases the
                        // card there over 0.2 seconds.
                        if (Vector3.Distance(guiCard.transform.localPosition, targetLocalPosition) > 0.001)
                        {
                            iTween.MoveUpdate(guiCard, iTween.Hash("islocal", true, "position", targetLocalPosition, "time", 0.2f));
                        }
                    }
                }
            }
        }
    }

    private IEnumerator OrderingLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            for (int i = 0; i < CurrentNetworkGameState.GetLocalHand().Cards.Count; i++)
            {
                Card card = CurrentNetworkGameState.GetLocalHand().Cards[i];
                if (CardGuiMap.ContainsKey(card.Id))
                {
                    var guiCard = CardGuiMap[card.Id];
                    if (guiCard.GetComponent<GUI_DragCard>().IsDragging)
                    {

                        float x = guiCard.transform.localPosition.x;
                        // A dragged card swaps left once its x passes the midpoint to the left
                        // slot. With step 0.8 and i = 3, any x at or below 2.0 swaps it with index
                        // 2. The right-hand test uses i + 0.5 the same way.
                        if ((i > 0) && (x <= ((i - 0.5f) * XSpacingIncrement)))
                        {
                            var leftCard = CurrentNetworkGameState.GetLocalHand().Cards[i - 1];
                            CurrentNetworkGameState.GetLocalHand().Cards[i - 1] = card;
                            CurrentNetworkGameState.GetLocalHand().Cards[i] = leftCard;
                        }
                        else
                            if ((i < (CurrentNetworkGameState.GetLocalHand().Cards.Count - 1)) && (x >= ((i + 0.5f) * XSpacingIncrement)))
                            {
                                var rightCard = CurrentNetworkGameState.GetLocalHand().Cards[i + 1];
                                CurrentNetworkGameState.GetLocalHand().Cards[i + 1] = card;
                                CurrentNetworkGameState.GetLocalHand().Cards[i] = rightCard;
                            }
                        // Stops at the first dragged card, so at most one swap happens per
                        // 0.02-second tick.
                        break;
                    }
                }
            }
        }
    }
}
