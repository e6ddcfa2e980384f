/*
 * One row of the deck list. DecksUI fills it with an upgrade ID, name and icon, and a click asks
 * DecksUI to show that card's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecksCard : MonoBehaviour
{
    DecksUI decksUI;
    int cardID;

    [SerializeField]
    Text cardName;
    [SerializeField]
    Image cardIcon;

    public void UpdateContent(DecksUI _decksUI, int _id, string _name)
    {
        decksUI = _decksUI;
        cardID = _id;
        cardName.text = _name;
        cardIcon.sprite = Resources.Load<Sprite>("ArcUpgrade/" + cardID.ToString());
    }

    public void BtnCardInfo()
    {
        decksUI.UpdateCard(cardID);
    }
}
