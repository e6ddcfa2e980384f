/*
 * While enabled, shows a card notice on each CardItem.onGetCard. It takes the name from the
 * upgrade table by ID, loads the ArcUpgrade icon, and plays the "on" animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTips : MonoBehaviour
{
    [SerializeField]
    Animator anim;
    [SerializeField]
    Text cardName;
    [SerializeField]
    Image cardIcon;
    AllArcadeUpgrade allArcadeUpgrade;

    private void Start()
    {
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
    }

    private void OnEnable()
    {
        CardItem.onGetCard += GetCard;
    }

    private void OnDisable()
    {
        CardItem.onGetCard -= GetCard;
    }

    public void GetCard(int _id)
    {
        // The ID indexes arcadeUpgrades directly, so table position and card ID must match.
        cardName.text = allArcadeUpgrade.arcadeUpgrades[_id].Name;
        cardIcon.sprite = Resources.Load<Sprite>("ArcUpgrade/" + _id.ToString());

        anim.Play("on");
    }
}
