/*
 * The claim panel of a finished tournament: TournamentPanel sets the bracket, the place and the
 * card counts before opening it, and OnEnable shows them. Collecting draws a hero of the card's
 * rarity for each card: a locked hero is unlocked, a known one gains tier experience. The last
 * card drawn is revealed through TowerManager.newUnlockedLoadingMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournRewardsPanel : MonoBehaviour
{
    public int bracketNum;
    public int placeNum;
    public int commonNum;
    public int uncommonNum;
    public int rareNum;
    public int ultraNum;
    public int legendaryNum;

    public Text placeText;
    public Text rewardsText;

    void OnEnable()
    {
        placeText.text = "Bracket " + bracketNum + ", place " + placeNum.ToString("n0");
        rewardsText.text = commonNum + " common, " + uncommonNum + " uncommon, " + rareNum + " rare, " + ultraNum + " ultra, " + legendaryNum + " legendary";
    }

    /// <summary>The panel's collect button: pays the cards, marks the reward claimed and saves.</summary>
    public void clickedCollect()
    {
        int[] cards = { commonNum, uncommonNum, rareNum, ultraNum, legendaryNum };
        List<Tower>[] heroes = { TowerManager.Instance.commonTowers, TowerManager.Instance.uncommonTowers, TowerManager.Instance.rareTowers, TowerManager.Instance.ultrarareTowers, TowerManager.Instance.legendaryTowers };
        TowerLoadingNewPanel reveal = TowerManager.Instance.newUnlockedLoadingMenu.GetComponent<TowerLoadingNewPanel>();
        for (int r = 1; r <= cards.Length; r++)
        {
            for (int i = 0; i < cards[r - 1]; i++)
            {
                Tower hero = heroes[r - 1][Random.Range(0, heroes[r - 1].Count)];
                reveal.thisTower = hero;
                reveal.useListNum = r;
                reveal.alreadyUnlocked = hero.isUnlocked;
                reveal.gotTier = false;
                if (!hero.isUnlocked)
                {
                    hero.isUnlocked = true;
                    continue;
                }
                hero.currTierAmt += reveal.repeatCardExp();
                if (hero.currTierAmt >= hero.nextTierAmt)
                {
                    int step = hero.nextTierAmt - hero.lastTierAmt;
                    hero.tierLevel++;
                    hero.lastTierAmt = hero.nextTierAmt;
                    hero.nextTierAmt += step;
                    reveal.gotTier = true;
                }
            }
        }

        reveal.gameObject.SetActive(true);
        GameManager.Instance.tournClaimedReward = true;
        gameObject.SetActive(false);
        DataManager.Instance.saveData(false);
    }
}
