/*
 * A pickup that grants a card: Pick broadcasts the id through the static onGetCard and hands it to
 * the collecting PlayerControl.
 */
using System;
using UnityEngine;

public class CardItem : PickableItem
{
    [SerializeField]
    private int cardID;
    public static Action<int> onGetCard;

    public void SetCardID(int i) 
    {
        cardID = i;
    }

    protected override void Pick()
    {
        onGetCard?.Invoke(cardID);
        _collider.GetComponent<PlayerControl>().GetRiskCard(cardID);
    }
}
