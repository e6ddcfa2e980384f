/*
 * Renders one row of the rogue upgrade shop: name, description, cost, a strip of level pips and a
 * purchase button. A purchase is forwarded back to the PowerUpsUI that filled the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsCell : MonoBehaviour
{
    private PowerUpsUI powerUpsUI;
    private int cellID;

    [Space]
    [SerializeField] private Text textName;
    [SerializeField] private Text textDescription;
    [SerializeField] private Text cost;

    [Space]
    [SerializeField] private Image[] lvImage;
    [SerializeField] private Sprite[] lvSprite;
    [SerializeField] private Button btnPurchase;

    public void UpdateContent(PowerUpsUI _powerUpsUI, int _cellID, string _name, string _description, int _cost, int maxLv, int curLv, bool ableLvUp)
    {
        powerUpsUI = _powerUpsUI;
        cellID = _cellID;
        textName.text = _name;
        textDescription.text = _description;
        cost.text = _cost.ToString();
        // Pips beyond maxLv are hidden. Bought levels use sprite 2, the next level uses sprite 1
        // when affordable, and the rest use sprite 0. For example, maxLv 3, curLv 1 and affordable
        // give sprites 2, 1, 0.
        for (int i = 0; i < lvImage.Length; i++)
        {
            lvImage[i].gameObject.SetActive((i < maxLv));
            if (i < curLv)
            {
                lvImage[i].sprite = lvSprite[2];
            }
            else
            {
                lvImage[i].sprite = lvSprite[0];
            }
            if (i == curLv && ableLvUp)
            {
                lvImage[i].sprite = lvSprite[1];
            }
        }
        btnPurchase.interactable = ableLvUp;
        // At max level the button is hidden.
        btnPurchase.gameObject.SetActive(!(maxLv == curLv));
    }

    public void BtnPurchase()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // Relies on UpdateContent having set powerUpsUI and cellID first.
        powerUpsUI.CellLvUp(cellID);
    }
}
