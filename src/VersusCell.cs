/*
 * This is one card in the Versus list. VersusUI fills it through UpdateContent with an icon, a
 * clear-time text, a stage id and a reference back to itself. BtnCard reports that id back to
 * VersusUI, and TimeGO shows or hides the time label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersusCell : MonoBehaviour
{
    [SerializeField]
    private Image cardIcon;
    private int cardID;
    private VersusUI versusUI;
    [SerializeField]
    private GameObject timeGO;
    [SerializeField]
    private Text timeText;

    public void UpdateContent (Sprite _icon, string time, int _id, VersusUI _versusUI)
    {
        cardIcon.sprite = _icon;
        timeText.text = time;
        cardID = _id;
        versusUI = _versusUI;
    }

    public void BtnCard ()
    {
        versusUI.SetStageInfo(cardID);
    }

    public void TimeGO (bool on)
    {
        timeGO.SetActive(on);
    }
}
