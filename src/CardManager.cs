using System.Collections.Generic;

/// <summary>
/// The cards picked up in this run.
/// </summary>
public class CardManager : Singleton<CardManager>
{
    readonly List<int> cards = new List<int>();

    void OnEnable()
    {
        CardItem.onGetCard += GetCard;
    }

    void OnDisable()
    {
        CardItem.onGetCard -= GetCard;
    }

    void GetCard(int id)
    {
        cards.Add(id);
    }

    public bool HasCard(int id)
    {
        return cards.Contains(id);
    }
}
