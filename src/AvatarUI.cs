/*
 * Shows the chosen character's portrait and two name images, plus a two-button skin picker for
 * characters 0 and 4. RefreshUI stores the character index and redraws everything from it. BtnSkin
 * changes that character's skin, saves it through TempData, and redraws only the portrait and
 * checkmark. The skin choices for characters 0 and 4 are read once in Start and kept in avatarJot
 * and avatarDio. RefreshAvatar and the checkmark both read those two fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarUI : MonoBehaviour
{
    [SerializeField] Animator anim;
    [Header("avatar")]
    [SerializeField] Image imgChar;//balance
    [SerializeField] Sprite[] imgChars;
    [SerializeField] Sprite[] avatars;
    [Header("name")]
    [SerializeField] Image imgT0;//balance
    [SerializeField] Sprite[] imgT0s;
    [SerializeField] Image imgT1;//balance
    [SerializeField] Sprite[] imgT1s;
    [Header("skin")]
    [SerializeField] GameObject skinUI;
    [SerializeField] GameObject[] btnSkin;
    [SerializeField] RectTransform checkmark;
    [SerializeField] Sprite[] avatarIcon;

    /// <summary>
    /// Skin index for characters 0 and 4. A value of 1 swaps the portrait to an alternate sprite;
    /// any other value keeps the default portrait.
    /// </summary>
    int avatarJot;
    int avatarDio;
    int characterID;

    private void Start()
    {
        avatarJot = TempData.GetAvatarJot();
        avatarDio = TempData.GetAvatarDio();
    }

    public void RefreshUI(int charID)
    {
        characterID = charID;
        anim.SetTrigger("select");
        RefreshAvatar();
        imgT0.sprite = imgT0s[charID];
        imgT1.sprite = imgT1s[charID];
        // Only characters 0 and 4 have skins. The checkmark goes on the button whose index equals
        // that character's saved skin, so a saved skin must be a valid btnSkin index.
        if(characterID == 0 || characterID == 4)
        {
            skinUI.SetActive(true);
            RefreshAvatarIcon();
            if (characterID == 0)
            {
                SetSkinCheckmarkPosition(avatarJot);
            }
            else if (characterID == 4)
            {
                SetSkinCheckmarkPosition(avatarDio);
            } 
        }
        else
        {
            skinUI.SetActive(false);
        }
    }

    void RefreshAvatar()
    {
        // Example: character 4 with avatarDio 1 shows avatars[3]. Character 4 with avatarDio 0
        // falls through to imgChars[4].
        if(characterID == 0 && avatarJot == 1)
        { 
            imgChar.sprite = avatars[1];
        }
        else if(characterID == 4 && avatarDio == 1)
        {
            imgChar.sprite = avatars[3];
        }
        else
        {
            imgChar.sprite = imgChars[characterID];
        }
    }

    void RefreshAvatarIcon()
    {
        if(characterID == 0)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[2];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[3];
        }
        else if(characterID == 4)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[6];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[7];
        }
    }

    void SetSkinCheckmarkPosition(int i)
    {
        checkmark.position = btnSkin[i].GetComponent<RectTransform>().position;
    }

    public void BtnSkin(int id)
    {
        // Clicking the skin that is already chosen returns early, so no sound plays and nothing is
        // saved.
        if (characterID == 0 && id == avatarJot)
            return;
        else if (characterID == 4 && id == avatarDio)
            return;

        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        if (characterID == 0)
        {
            avatarJot = id;
            TempData.SetAvatarJot(avatarJot);
        }
        else if(characterID == 4)
        {
            avatarDio = id;
            TempData.SetAvatarDio(avatarDio);
        }
        RefreshAvatar();
        SetSkinCheckmarkPosition(id);
    }
}
