using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Holds the player's gold total and shows its lowest four digits as sprites, flashing each digit
/// that changes. Gains arrive through the static onGetGold event, which Coin.Pick raises. Each gain
/// spawns a pooled burst and a floating GoldText. Coins are spawned from a pool in three ways:
/// fixed at set points, dropped as one coin, or fired as a spray.
/// </summary>
public class GoldManager : Singleton<GoldManager>
{
    private int points;//玩家拥有的金币
    [SerializeField] private SimpleObjectPooler poolerFX;
    GameObject fx;
    [SerializeField] private SimpleObjectPooler poolerText;
    GameObject fxText;
    public static Action<Vector2, int> onGetGold;

    [SerializeField] Image[] images;//数字图片
    [SerializeField] Animator[] imgAnim;//闪烁动画
    [SerializeField] Sprite[] Style;//图片列表
    /// <summary>
    /// Current digits and the last shown digits, compared to decide which digit animators to
    /// trigger.
    /// </summary>
    int ge, shi, bai, qian;
    int preGe, preShi, preBai, preQian;

    [SerializeField] private AudioClip goldSE;

    [SerializeField] private SimpleObjectPooler poolerCoin;
    GameObject coin;

    private void OnEnable()
    {
        onGetGold += OnGetGold;
    }
    private void OnDisable()
    {
        onGetGold -= OnGetGold;
    }
    public void OnGetGold(Vector2 v2, int gold)
    {
        // Credits the total, records the gain in TempData, spawns the effect and the "+N" text at
        // the pickup point, and then refreshes the digits.
        points += gold;
        TempData.OnGetGold(gold);
        fx = poolerFX.GetPooledGameObject();
        fx.transform.position = v2;
        fx.SetActive(true);
        fxText = poolerText.GetPooledGameObject();
        fxText.transform.position = v2;
        fxText.SetActive(true);
        fxText.GetComponent<GoldText>().Fire(gold);
        UpdataNum();
    }
    //paid
    public bool EnoughPoint(int cost)
    {
        // Only checks the total; nothing is subtracted here.
        if (points < cost)
        {
            return false;
        }
        return true;
    }
    private void UpdataNum()//0：个位，1：十位；2：百位
    {
        // Example: 1234 gives 4, 3, 2, 1. Only four digits are shown, so 12345 displays as 2345.
        // Style must hold at least ten sprites, indexed by digit.
        ge = points % 10;
        if(ge != preGe)
        {
            imgAnim[0].SetTrigger("Point");
            preGe = ge;
        }
        images[0].sprite = Style[ge];
        shi = points / 10 % 10;
        if (shi != preShi)
        {
            imgAnim[1].SetTrigger("Point");
            preShi = shi;
        }
        images[1].sprite = Style[shi];
        bai = points / 100 % 10;
        if (bai != preBai)
        {
            imgAnim[2].SetTrigger("Point");
            preBai = bai;
        }
        images[2].sprite = Style[bai];
        qian = points / 1000 % 10;
        if (qian != preQian)
        {
            imgAnim[3].SetTrigger("Point");
            preQian = qian;
        }
        images[3].sprite = Style[qian];
    }

    public void SetCoinsPosition(Transform[] ts)
    {
        // Each transform gets one fixed coin worth 1.
        for (int id = 0; id < ts.Length; id++)
        {
            SetCoin(ts[id].position);
        }
    }
    public void SetCoin(Vector2 v2)
    {
        GetCoin(v2, 1, -1);
    }

    public void Drop(int gold ,Vector2 v2)
    {
        // Amounts of zero or less spawn nothing and play no sound. Positive amounts spawn a single
        // coin carrying the whole value, launched at angle 90.
        if(gold <= 0)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySE(goldSE, v2);//sound
        GetCoin(v2, gold, 90);
    }
    public void Fire(int gold, Vector2 v2, int _angle)
    {
        // Spawns one coin worth 1 per unit of gold. The integer Random.Range excludes its maximum,
        // so _angle 0 gives 60 to 79, 1 gives 80 to 99, and any other value gives 100 to 119.
        for (int id = 0; id < gold; id++)
        {
            if (_angle == 0)
            {
                GetCoin(v2, 1, UnityEngine.Random.Range(60, 80));
            }
            else if (_angle == 1)
            {
                GetCoin(v2, 1, UnityEngine.Random.Range(80, 100));
            }
            else
            {
                GetCoin(v2, 1, UnityEngine.Random.Range(100, 120));
            }
        }
    }
    void GetCoin(Vector2 v2, int gold, int _angle)
    {
        coin = poolerCoin.GetPooledGameObject();
        // The coin is positioned and activated before Init sets its body type and launch.
        coin.transform.position = v2;
        coin.SetActive(true);
        coin.GetComponent<Coin>().Init(gold,_angle);
    }
}
