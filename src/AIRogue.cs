/*
 * Adapts the boss AI for enemies placed by a spawner. RogueInit scales HP and attack by the
 * difficulty multipliers and sets speed, experience and gold. SetRogueRoom gives the room bounds
 * used by the X clamp and the player-in-room test. PlayerInMyRoom gates acting and sends the enemy
 * back to its start point, which RogueGoHome then walks each frame. On Deathrattle the rewards are
 * paid and OnEnemyDeath fires, which the intros use to hide the health bar.
 */
using System;
using UnityEngine;
/// <summary>
/// 應對肉鴿敵人的AI
/// </summary>
public class AIRogue : AI
{
    public delegate void EnemyDeathEventHandler();
    public event EnemyDeathEventHandler OnEnemyDeath;


    protected Vector2 cameraV2;
    int expAmount;
    int goldAmount;


    protected Vector2 rogueRoomV2;
    protected Vector2 rogueRoomSize11;

    /// <summary>
    /// 這個非肉鴿關卡不須使用
    /// </summary>
    /// <param name="v2"></param>
    public void SetRogueInitPosition(Vector2 v2)
    {
        initPosition = v2;
    }


    /// <summary>
    /// 設定數值 經驗值 給出的經驗值
    /// </summary>
    /// <param name="hp"></param>
    public virtual void RogueInit(int hp, int moveSpeed, int atk, int xp, int gold)
    {
        MaximumHP = Mathf.RoundToInt(TempData.GetBossHPMultiply() * hp);
        thirdArcAtk = Mathf.RoundToInt(TempData.GetBossAtkMultiply() * atk);
        SetMoveSpeed(moveSpeed);
        SetExpAndGold(xp, gold);      
        RogueInitSelf();
    }

    protected virtual void RogueInitSelf()
    {

    }


    /// <summary>
    /// 設定給出玩家的 經驗值 和 金幣
    /// </summary>
    public void SetExpAndGold(int exp, int gold)
    {
        expAmount = exp;
        goldAmount = gold;
    }

    protected void RewardsExpAndGold()
    {
        ExperienceManager.OnExperienceChange?.Invoke(expAmount); // 經驗獲取
        Singleton<GoldManager>.Instance.Drop(goldAmount, transform.position);  // 金幣掉落
    }

    /// <summary>
    /// 判斷玩家是否在房間內，決定怪物是否行動
    /// 回城
    /// </summary>
    protected bool PlayerInMyRoom()
    {
        if (AlertTargetInRoom() && IamInCamera())
        {
            return true;
        }
        else
        {
            if (DistanceXY(initPosition) != 0)
            {
                PlayMove();
                ActionMoveTowardsV2(initPosition, Action.none, initPosition, 0, Action.move);
            }
        }
        return false;
    }

    private bool AlertTargetInRoom()
    {
        // Strict bounds of size.x × 25 by size.y × 14 from the room corner: corner (0,0) and size
        // (1,1) allow x in (0,25) and y in (0,14).
        return AlertTarget.transform.position.x > rogueRoomV2.x && AlertTarget.transform.position.x < rogueRoomV2.x + rogueRoomSize11.x * 25 && AlertTarget.transform.position.y > rogueRoomV2.y && AlertTarget.transform.position.y < rogueRoomV2.y + rogueRoomSize11.y * 14;
    }

    private bool IamInCamera()
    {
        cameraV2 = Singleton<CameraController>.Instance.GetPosition();
        // A 26 × 15 box centred on the camera position.
        return transform.position.x > cameraV2.x -13 && transform.position.x < cameraV2.x +13 && transform.position.y > cameraV2.y- 7.5f && transform.position.y < cameraV2.y+7.5f;
    }

    /// <summary>
    /// 回房間下移動中
    /// </summary>
    protected void RogueGoHome()
    {
        if (currentAction == Action.move && actionStep == 0 && StraightTowardsV2(actionPoint, 1, 0))
        {
            currentAction = Action.none;
            PlayIdle();
        }
    }

    /// <summary>
    /// 怪物被生成時，身處的房間的【房間座標】和【房間大小*11】
    /// </summary>
    /// <param name="roomV2"></param>
    public void SetRogueRoom(Vector2 roomV2, Vector2 roomSize11)
    {
        rogueRoomV2 = roomV2;
        rogueRoomSize11 = roomSize11;
    }
    
    protected override void LimitActionPointX()
    {
        // Keeps the point one unit inside the room edges: corner x 0 and size.x 1 clamp to [1,
        // 24].
        setActionPointX = Mathf.Clamp(setActionPointX, rogueRoomV2.x + 1, rogueRoomV2.x + rogueRoomSize11.x * 25-1);
    }

    /// <summary>
    /// 生成後立即介紹MiniBoss
    /// </summary>
    protected void MiniBossIntro()
    {
        // Each intro call adds another MiniBossDeath subscription, so the bar-off animation runs
        // once per call on death.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(20));
        Singleton<SliderBoss>.Instance.PlayAnimToOn();   //播放血條動畫
        OnEnemyDeath += new EnemyDeathEventHandler(MiniBossDeath);
    }

    protected void BossIntro(int id)
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(id));
        Singleton<SliderBoss>.Instance.PlayAnimToOn();   //播放血條動畫
        OnEnemyDeath += new EnemyDeathEventHandler(MiniBossDeath);
        InitHP();

    }

    protected void MiniBossDeath()
    {
        Singleton<SliderBoss>.Instance.PlayAnimToOff();
    }

    public override void Deathrattle()
    {
        // Rewards are paid before listeners run.
        RewardsExpAndGold();
        OnEnemyDeath?.Invoke();
    }

}
