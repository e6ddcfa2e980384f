/*
 * Tracks four arrows and buttons A to D, each as a small state machine fed by Unity's legacy Input
 * axes and buttons and by on-screen touch buttons calling PointerEnter and PointerExit. A press
 * moves a button from Off to ButtonDown, and a release moves ButtonDown or ButtonPressed to
 * ButtonUp. LateUpdate then advances ButtonDown to ButtonPressed and ButtonUp to Off. Keyboard and
 * touch write the same eight properties.
 */
using UnityEngine;

/// <summary>
/// キーボードを管理する
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// キーボードの集合
    /// </summary>
    public enum ButtonStates
    {
        /// <summary>
        /// Off is the first member, so it is also the default value of every property.
        /// </summary>
        Off,
        ButtonDown,
        ButtonPressed,
        ButtonUp,
    }

    /// <summary>
    /// 左キーボード
    /// </summary>
    public ButtonStates ArrowLeft
    {
        get;
        // Only this class or a subclass can set a state; other components can only read it.
        protected set;
    }
    /// <summary>
    /// 右キーボード
    /// </summary>
    public ButtonStates ArrowRight
    {
        get;
        protected set;
    }
    /// <summary>
    /// 上キーボード
    /// </summary>
    public ButtonStates ArrowUp
    {
        get;
        protected set;
    }
    /// <summary>
    /// 下キーボード
    /// </summary>
    public ButtonStates ArrowDown
    {
        get;
        protected set;
    }
    /// <summary>
    /// Aボタン
    /// </summary>
    public ButtonStates AButton
    {
        get;
        protected set;
    }
    /// <summary>
    /// Bボタン
    /// </summary>
    public ButtonStates BButton
    {
        get;
        protected set;
    }
    /// <summary>
    /// Cボタン
    /// </summary>
    public ButtonStates CButton
    {
        get;
        protected set;
    }
    /// <summary>
    /// Dボタン
    /// </summary>
    public ButtonStates DButton
    {
        get;
        protected set;
    }

    /// <summary>
    /// Resets the eight states to Off, leaving everything released before the first poll in Update.
    /// </summary>
    private void Awake()
    {
        this.ArrowLeft = ButtonStates.Off;
        this.ArrowRight = ButtonStates.Off;
        this.ArrowUp = ButtonStates.Off;
        this.ArrowDown = ButtonStates.Off;
        this.AButton = ButtonStates.Off;
        this.BButton = ButtonStates.Off;
        this.CButton = ButtonStates.Off;
        this.DButton = ButtonStates.Off;
    }
    #region updatetemporal
    /// <summary>
    /// Polling happens here and the promotion of transient states happens in LateUpdate. A
    /// ButtonDown or ButtonUp set by GetInputButtons therefore stays visible to anything that reads
    /// it after this call and before this component's LateUpdate.
    /// </summary>
    private void Update()
    {
        if (ArrowLeft == ButtonStates.ButtonPressed)
        {
            ArrowLeft = ButtonStates.ButtonPressed;
        }
        if (ArrowRight == ButtonStates.ButtonPressed)
        {
            ArrowRight = ButtonStates.ButtonPressed;
        }
        if (ArrowUp == ButtonStates.ButtonPressed)
        {
            ArrowUp = ButtonStates.ButtonPressed;
        }
        if (ArrowDown == ButtonStates.ButtonPressed)
        {
            ArrowDown = ButtonStates.ButtonPressed;
        }
        if (AButton == ButtonStates.ButtonPressed)
        {
            AButton = ButtonStates.ButtonPressed;
        }
        if (BButton == ButtonStates.ButtonPressed)
        {
            BButton = ButtonStates.ButtonPressed;
        }
        if (CButton == ButtonStates.ButtonPressed)
        {
            CButton = ButtonStates.ButtonPressed;
        }
        if (DButton == ButtonStates.ButtonPressed)
        {
            DButton = ButtonStates.ButtonPressed;
        }

        GetInputButtons();
    }

    /// <summary>
    /// Moves each transient state on: ButtonDown becomes ButtonPressed and ButtonUp becomes Off.
    /// For example, if A is pressed in frame 5, it is ButtonDown until this runs, then
    /// ButtonPressed; if released in frame 9, it is ButtonUp until this runs, then Off.
    /// </summary>
    private void LateUpdate()
    {
        // The two checks for each button never both apply in one pass, since the first leaves
        // ButtonPressed, which the second does not match.
        if (ArrowLeft == ButtonStates.ButtonDown)
        {
            ArrowLeft = ButtonStates.ButtonPressed;
        }
        if (ArrowLeft == ButtonStates.ButtonUp)
        {
            ArrowLeft = ButtonStates.Off;
        }
        if (ArrowRight == ButtonStates.ButtonDown)
        {
            ArrowRight = ButtonStates.ButtonPressed;
        }
        if (ArrowRight == ButtonStates.ButtonUp)
        {
            ArrowRight = ButtonStates.Off;
        }
        if (ArrowUp == ButtonStates.ButtonDown)
        {
            ArrowUp = ButtonStates.ButtonPressed;
        }
        if (ArrowUp == ButtonStates.ButtonUp)
        {
            ArrowUp = ButtonStates.Off;
        }
        if (ArrowDown == ButtonStates.ButtonDown)
        {
            ArrowDown = ButtonStates.ButtonPressed;
        }
        if (ArrowDown == ButtonStates.ButtonUp)
        {
            ArrowDown = ButtonStates.Off;
        }
        if (AButton == ButtonStates.ButtonDown)
        {
            AButton = ButtonStates.ButtonPressed;
        }
        if (AButton == ButtonStates.ButtonUp)
        {
            AButton = ButtonStates.Off;
        }
        if (BButton == ButtonStates.ButtonDown)
        {
            BButton = ButtonStates.ButtonPressed;
        }
        if (BButton == ButtonStates.ButtonUp)
        {
            BButton = ButtonStates.Off;
        }
        if (CButton == ButtonStates.ButtonDown)
        {
            CButton = ButtonStates.ButtonPressed;
        }
        if (CButton == ButtonStates.ButtonUp)
        {
            CButton = ButtonStates.Off;
        }
        if (DButton == ButtonStates.ButtonDown)
        {
            DButton = ButtonStates.ButtonPressed;
        }
        if (DButton == ButtonStates.ButtonUp)
        {
            DButton = ButtonStates.Off;
        }
    }

    #endregion
    #region GetInput

    /// <summary>
    /// Reads the legacy Input axes Horizontal and Vertical and the buttons A to D. For an axis, the
    /// sign of GetAxis picks the direction, and a value of exactly 0 changes nothing.
    /// </summary>
    private void GetInputButtons()
    {
        // While the axis is held, this sets ButtonPressed directly, whatever the state was.
        if (Input.GetButton("Horizontal"))
        {
            var a = Input.GetAxis("Horizontal");
            if (a > 0)
            {
                ArrowRight = ButtonStates.ButtonPressed;
            }
            else if (a < 0)
            {
                ArrowLeft = ButtonStates.ButtonPressed;
            }
        }
        if (Input.GetButtonDown("Horizontal"))
        {
            var a = Input.GetAxis("Horizontal");
            if (a > 0)
            {
                // A press is recorded only from Off. Vertical and A to D are still polled
                // this frame.
                if (ArrowRight == ButtonStates.Off) { ArrowRight = ButtonStates.ButtonDown; }
            }
            else if (a < 0)
            {
                if (ArrowLeft == ButtonStates.Off) { ArrowLeft = ButtonStates.ButtonDown; }
            }
        }
        // A release cannot tell which way was held, so both directions get ButtonUp, even one that
        // was Off; LateUpdate then returns both to Off.
        if (Input.GetButtonUp("Horizontal"))
        {
            ArrowRight = ButtonStates.ButtonUp;
            ArrowLeft = ButtonStates.ButtonUp;
        }
        // Vertical mirrors the horizontal handling, with Up for a positive axis and Down for a
        // negative one.
        if (Input.GetButton("Vertical"))
        {
            var a = Input.GetAxis("Vertical");
            if (a > 0)
            {
                ArrowUp = ButtonStates.ButtonPressed;
            }
            else if (a < 0)
            {
                ArrowDown = ButtonStates.ButtonPressed;
            }
        }
        // Up and Down take ButtonDown only from Off, as left and right do.
        if (Input.GetButtonDown("Vertical"))
        {
            var a = Input.GetAxis("Vertical");
            if (a > 0)
            {
                if (ArrowUp == ButtonStates.Off) { ArrowUp = ButtonStates.ButtonDown; }
            }
            else if (a < 0)
            {
                if (ArrowDown == ButtonStates.Off) { ArrowDown = ButtonStates.ButtonDown; }
            }
        }
        // As with horizontal, both Up and Down are marked released.
        if (Input.GetButtonUp("Vertical"))
        {
            ArrowUp = ButtonStates.ButtonUp;
            ArrowDown = ButtonStates.ButtonUp;
        }
        // ButtonDown is taken only from Off, so a new press while the state is still ButtonUp or
        // held is not recorded.
        if (Input.GetButtonDown("A"))
        {
            if (AButton != ButtonStates.Off) { return; }
            AButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("A"))
        {
            // A release is recorded only after a recorded press, so Off and ButtonUp are left
            // unchanged.
            if (AButton != ButtonStates.ButtonDown && AButton != ButtonStates.ButtonPressed) { return; }
            AButton = ButtonStates.ButtonUp;
        }
        // B, C and D follow the same press and release rules as A.
        if (Input.GetButtonDown("B"))
        {
            if (BButton != ButtonStates.Off) { return; }
            BButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("B"))
        {
            if (BButton != ButtonStates.ButtonDown && BButton != ButtonStates.ButtonPressed) { return; }
            BButton = ButtonStates.ButtonUp;
        }
        if (Input.GetButtonDown("C"))
        {
            if (CButton != ButtonStates.Off) { return; }
            CButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("C"))
        {
            if (CButton != ButtonStates.ButtonDown && CButton != ButtonStates.ButtonPressed) { return; }
            CButton = ButtonStates.ButtonUp;
        }
        if (Input.GetButtonDown("D"))
        {
            if (DButton != ButtonStates.Off) { return; }
            DButton = ButtonStates.ButtonDown;
        }
        if (Input.GetButtonUp("D"))
        {
            if (DButton != ButtonStates.ButtonDown && DButton != ButtonStates.ButtonPressed) { return; }
            DButton = ButtonStates.ButtonUp;
        }
    }
    #endregion
    #region Pointer
    /// <summary>
    /// タッチ操作する際押しされるモジュール
    /// </summary>
    /// <param name="btn"></param>
    public void PointerEnter(string btn)
    {
        // Called by touch buttons with a name. The arrows use their property names and the face
        // buttons use BtnA to BtnD; any other string does nothing.
        switch (btn)
        {
            case "ArrowRight":
                // Like a key press, a touch press counts only from Off. Touch and keyboard share
                // one state, so touching a direction already held by key is ignored.
                if (ArrowRight != ButtonStates.Off) { return; }
                ArrowRight = ButtonStates.ButtonDown;
                break;

            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.Off) { return; }
                ArrowLeft = ButtonStates.ButtonDown;
                break;

            case "ArrowUp":
                if (ArrowUp != ButtonStates.Off) { return; }
                ArrowUp = ButtonStates.ButtonDown;
                break;

            case "ArrowDown":
                if (ArrowDown != ButtonStates.Off) { return; }
                ArrowDown = ButtonStates.ButtonDown;
                break;

            case "BtnA":
                if (AButton != ButtonStates.Off) { return; }
                AButton = ButtonStates.ButtonDown;
                break;

            case "BtnB":
                if (BButton != ButtonStates.Off) { return; }
                BButton = ButtonStates.ButtonDown;
                break;

            case "BtnC":
                if (CButton != ButtonStates.Off) { return; }
                CButton = ButtonStates.ButtonDown;
                break;

            case "BtnD":
                if (DButton != ButtonStates.Off) { return; }
                DButton = ButtonStates.ButtonDown;
                break;

        }
    }

    /// <summary>
    /// タッチ操作する際離かれるモジュール
    /// </summary>
    /// <param name="btn"></param>
    public void PointerExit(string btn)
    {
        // A release is taken only from ButtonDown or ButtonPressed, so an exit for a button never
        // pressed, or already released this frame, does nothing.
        switch (btn)
        {
            case "ArrowRight":
                if (ArrowRight != ButtonStates.ButtonPressed && ArrowRight != ButtonStates.ButtonDown) { return; }
                ArrowRight = ButtonStates.ButtonUp;
                break;

            case "ArrowLeft":
                if (ArrowLeft != ButtonStates.ButtonPressed && ArrowLeft != ButtonStates.ButtonDown) { return; }
                ArrowLeft = ButtonStates.ButtonUp;
                break;

            case "ArrowUp":
                if (ArrowUp != ButtonStates.ButtonPressed && ArrowUp != ButtonStates.ButtonDown) { return; }
                ArrowUp = ButtonStates.ButtonUp;
                break;

            case "ArrowDown":
                if (ArrowDown != ButtonStates.ButtonPressed && ArrowDown != ButtonStates.ButtonDown) { return; }
                ArrowDown = ButtonStates.ButtonUp;
                break;

            case "BtnA":
                // For example, a touch on BtnA goes from Off to ButtonDown, LateUpdate makes it
                // ButtonPressed, and an exit here makes it ButtonUp until the next LateUpdate sets
                // Off.
                if (AButton != ButtonStates.ButtonPressed && AButton != ButtonStates.ButtonDown) { return; }
                AButton = ButtonStates.ButtonUp;
                break;

            case "BtnB":
                if (BButton != ButtonStates.ButtonPressed && BButton != ButtonStates.ButtonDown) { return; }
                BButton = ButtonStates.ButtonUp;
                break;

            case "BtnC":
                if (CButton != ButtonStates.ButtonPressed && CButton != ButtonStates.ButtonDown) { return; }
                CButton = ButtonStates.ButtonUp;
                break;

            case "BtnD":
                if (DButton != ButtonStates.ButtonPressed && DButton != ButtonStates.ButtonDown) { return; }
                DButton = ButtonStates.ButtonUp;
                break;

        }
    }
    #endregion

}
