/*
 * A coin or chest dropped where an enemy died. Enemy sets what kind of enemy it came from and
 * activates it; the drop flies to the gold counter and, on arrival, pays its gold and goes back
 * to the pool. A coin is worth 1 gold plus 1 for every 5 waves; chests are worth more, and the
 * gold drop perk, the gold boost of the video ad, gold lust marks and the gold cards raise it.
 */
using UnityEngine;

public class GoldDrop : MonoBehaviour
{
    public bool isMiniBoss;
    public bool isBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isOrcHorde;
    public int goldLustMark;
    public int shieldType;

    /// <summary>Seconds the drop takes to reach the gold counter.</summary>
    public float flyTime = 0.5f;
    public float flySpeed = 20f;
    private float flyTimer;

    void OnEnable()
    {
        flyTimer = 0;
    }

    void Update()
    {
        flyTimer += Time.deltaTime;
        Vector3 counterPos = UIManager.Instance.resGoldText.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, counterPos, flySpeed * Time.deltaTime);
        if (flyTimer >= flyTime)
        {
            int gold = getGoldAmt();
            GameManager.Instance.resGold += gold;
            GameManager.Instance.statGoldEarned += gold;
            gameObject.SetActive(false);
        }
    }

    public int getGoldAmt()
    {
        GameManager gm = GameManager.Instance;
        float gold = 1 + (gm.onWaveNum / 5);
        float cardMult = 1 + cardBonus(gm.cardBaseGold1, gm.cardBaseGold2, gm.cardBaseGold3, gm.cardBaseGold4, gm.cardBaseGold5);
        if (isMiniBoss || isBoss || isChestMimic || isEpicBoss)
        {
            gold *= isEpicBoss ? 100 : isBoss ? 50 : isChestMimic ? 25 : 10;
            cardMult += cardBonus(gm.cardBossGold1, gm.cardBossGold2, gm.cardBossGold3, gm.cardBossGold4, gm.cardBossGold5);
        }
        if (isOrcHorde)
        {
            cardMult += cardBonus(gm.cardHordeGold1, gm.cardHordeGold2, gm.cardHordeGold3, gm.cardHordeGold4, gm.cardHordeGold5);
        }
        gold *= cardMult * (goldLustMark > 1 ? goldLustMark : 1);
        if (gm.iap2xGoldDrop)
        {
            gold *= 2;
        }
        if (UIManager.Instance.videoAdGoldBoostTimer > 0)
        {
            gold *= 2;
        }
        return (int)gold;
    }

    /// <summary>Cards of the five rarities add 5, 10, 15, 20 and 25% each, as the offline gold cards do.</summary>
    private float cardBonus(int _c1, int _c2, int _c3, int _c4, int _c5)
    {
        return (_c1 * 0.05f) + (_c2 * 0.1f) + (_c3 * 0.15f) + (_c4 * 0.2f) + (_c5 * 0.25f);
    }
}
