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
        float cardMult = 1 + (gm.cardBaseGold1 * 0.05f) + (gm.cardBaseGold2 * 0.1f) + (gm.cardBaseGold3 * 0.15f) + (gm.cardBaseGold4 * 0.2f) + (gm.cardBaseGold5 * 0.25f);
        if (isMiniBoss || isBoss || isChestMimic || isEpicBoss)
        {
            gold *= isEpicBoss ? 100 : isBoss ? 50 : isChestMimic ? 25 : 10;
            cardMult += (gm.cardBossGold1 * 0.05f) + (gm.cardBossGold2 * 0.1f) + (gm.cardBossGold3 * 0.15f) + (gm.cardBossGold4 * 0.2f) + (gm.cardBossGold5 * 0.25f);
        }
        if (isOrcHorde)
        {
            cardMult += (gm.cardHordeGold1 * 0.05f) + (gm.cardHordeGold2 * 0.1f) + (gm.cardHordeGold3 * 0.15f) + (gm.cardHordeGold4 * 0.2f) + (gm.cardHordeGold5 * 0.25f);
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
}
