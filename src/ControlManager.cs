/*
 * At start, reads the current stage's control type to choose which on-screen buttons show, then
 * shifts the buttons' x by the two saved slider options. ControlOff and ControlOn move the whole
 * panel away and back.
 */
using UnityEngine;

/// <summary>
/// 画面の配置を管理するSingleton
/// </summary>
public class ControlManager : Singleton<ControlManager>
{
    [SerializeField] RectTransform[] controlBtn;
    int controlType;
    [SerializeField] RectTransform rt;

    private void Start()
    {
        controlType = PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[TempData.GetStageID()].ControlType;
        InitType();
        InitTransform();
    }

    private void InitType()
    {
        // Type 1 hides buttons 1 to 4 and shows 6; other types change nothing. controlBtn
        // therefore needs seven entries for type 1 and five otherwise.
        if(controlType == 1)
        {
            controlBtn[1].gameObject.SetActive(false);
            controlBtn[2].gameObject.SetActive(false);
            controlBtn[3].gameObject.SetActive(false);
            controlBtn[4].gameObject.SetActive(false);
            controlBtn[6].gameObject.SetActive(true);
        }

    }

    private void InitTransform()
    {
        // Each slider step moves a button by 4 units, and hidden buttons are moved too. With gap 5
        // and gap2 2, button 0 moves +20, buttons 2 and 4 move -20, button 3 moves -28, and either
        // button 1 moves +28 or, for type 1, button 6 moves -20.
        var gap = OptionsSL.GetOptions("ControlSlider0");
        var gap2 = OptionsSL.GetOptions("ControlSlider1");

        controlBtn[0].localPosition = new Vector2(controlBtn[0].localPosition.x + gap * 4, controlBtn[0].localPosition.y);

        if (controlType == 1)
        {
            controlBtn[6].localPosition = new Vector2(controlBtn[6].localPosition.x - gap * 4, controlBtn[6].localPosition.y);
        }
        else
        {
            controlBtn[1].localPosition = new Vector2(controlBtn[1].localPosition.x + (gap2 + gap) * 4, controlBtn[1].localPosition.y);
        }


        controlBtn[2].localPosition = new Vector2(controlBtn[2].localPosition.x - gap * 4, controlBtn[2].localPosition.y);
        controlBtn[3].localPosition = new Vector2(controlBtn[3].localPosition.x - (gap2 + gap) * 4, controlBtn[3].localPosition.y);
        controlBtn[4].localPosition = new Vector2(controlBtn[4].localPosition.x - gap * 4, controlBtn[4].localPosition.y);
    }


    public void ControlOff()
    {
        rt.anchoredPosition = new Vector2(0, 500);
    }

    public void ControlOn()
    {
        rt.anchoredPosition = Vector2.zero;
    }
}
