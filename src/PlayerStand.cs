/// <summary>
/// Sends attack, jump and spell requests to the Animator as named triggers, first storing the
/// requested facing direction in IsFacingRight. Awake caches the Animator, which the trigger
/// methods need. Spell0CD clears spell0CD, waits WaitForSecondsSpell0CD, then sets the flag again.
/// </summary>
public class PlayerStand : UnityEngine.MonoBehaviour
{
    protected bool IsFacingRight;
    protected UnityEngine.Animator animator;
    protected UnityEngine.WaitForSeconds WaitForSecondsSpell0CD;

    void Awake()
    {
        animator = GetComponent<UnityEngine.Animator>();
    }


    protected System.Collections.IEnumerator Spell0CD()
    {
        // The flag stays false for the whole wait, so code that checks spell0CD sees the spell as
        // cooling down until the delay ends.
        spell0CD = false;
        yield return WaitForSecondsSpell0CD;
        spell0CD = true;
    }

    public void SetTriggerAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Attack");
    }

    public void SetTriggerMoveAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("MoveAttack");
    }

    public void SetTriggerJumpAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpAttack");
    }

    public void SetTriggerJumpJump(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpJump");
    }

    public void SetTriggerSpell(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell");
    }

    public void SetTriggerSpell1(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell1");
    }

    /// <summary>
    /// Starts true, so spell0CD reads true before Spell0CD has ever run.
    /// </summary>
    protected bool spell0CD = true;
}
