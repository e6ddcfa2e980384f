/*
 * Sizes a summoned platform, moves it a set distance along X and disables it on arrival; MoveTo
 * must run before UpdateAction does anything.
 */
using UnityEngine;

public class AISansPlatform : AI
{
    [Header("AISansPlatform")]
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private BoxCollider2D box;

    public void MoveTo(int speed, int width, int dis)
    {
        moveSpeed = speed;
        sprite.size = new Vector2(width, 1f);
        // The collider is only 0.2 high, while the sprite is 1 unit high.
        box.size = new Vector2(width, 0.2f);
        ActionMoveTowardsTargetOffsetNL(Target.self, Action.none, Target.self, dis, Target.self, 0f, 0, Action.move);
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move && actionStep == 0 && StraightTowardsV2(actionPoint, 1f))
        {
            currentAction = Action.none;
            base.gameObject.SetActive(false);
        }
    }
}
