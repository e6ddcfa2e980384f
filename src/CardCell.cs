/*
 * Holds one upgrade card's icon, name and description. On click it passes its stored id back to
 * the UpgradeUI that filled it. UpdateContent must run before BtnCard, or upgradeUI is still
 * unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardCell : MonoBehaviour
{
    [SerializeField] Image cardIcon;//balance
    [SerializeField] Text cardName;
    [SerializeField] Text cardDes;

    int cardID;
    UpgradeUI upgradeUI;

    public void UpdateContent(Sprite _icon, string _name, string _des, int _id, UpgradeUI _upgradeUI)
    {
        cardIcon.sprite = _icon;
        cardName.text = _name;
        cardDes.text = _des;
        cardID = _id;
        upgradeUI = _upgradeUI;
    }

    public void BtnCard()
    {
        upgradeUI.CardUpgrade(cardID);
    }

}
