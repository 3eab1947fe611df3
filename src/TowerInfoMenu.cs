/*
 * A hero info panel that fills itself in OnEnable from thisTower, which clickedCell sets before
 * activating it. Rarity picks the label, the colour and how many stars are shown. The stats come
 * from the hero's getters with skills bypassed, followed by the spell and the progress within the
 * current tier. clickExitButton closes the panel and advances the tutorial when it is at step 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerInfoMenu : MonoBehaviour
{
    [Header("Auto Passed In")]
    public Tower thisTower;

    [Header("Link These")]
    public Image towerIcon;
    public Text nameText;
    public Text rareText;
    /// <summary>
    /// Must hold at least as many entries as the hero's rarity; a rarity 5 hero turns on the first
    /// five.
    /// </summary>
    public List<Image> starsList;
    public Text levelText;
    public Text typeText;
    public Text statsText;

    public Image spellIcon;
    public Text spellName;
    public Text spellCooldown;
    public Text spellDesc;

    public Text tierLevelText;
    public Text tierBonusText;
    public Text tierNextAmt;
    public Slider tierSlider;

    /// <summary>
    /// Runs each time the panel opens and reads thisTower throughout, so thisTower must already be
    /// set.
    /// </summary>
    private void OnEnable()
    {
        //init stuff
        towerIcon.sprite = thisTower.subClass.towerIcon;
        nameText.text = thisTower.subClass.towerName;

        //set stars
        foreach (Image star in starsList)
        {
            // All stars are hidden first so a lower-rarity hero does not keep stars left from an
            // earlier one.
            star.gameObject.SetActive(false); //init
        }

        // A rarity not matched below keeps the common star colour and leaves the label text as it
        // was.
        Color starColor = UIManager.colorCommon;
        if (thisTower.subClass.rarity == 1)
        {
            rareText.text = "(Common)";
            rareText.color = UIManager.colorCommon;
            starColor = UIManager.colorCommon;
        }
        else if (thisTower.subClass.rarity == 2)
        {
            rareText.text = "(Uncommon)";
            rareText.color = UIManager.colorUncommon;
            starColor = UIManager.colorUncommon;
        }
        else if (thisTower.subClass.rarity == 3)
        {
            rareText.text = "(Rare)";
            rareText.color = UIManager.colorRare;
            starColor = UIManager.colorRare;
        }
        else if (thisTower.subClass.rarity == 4)
        {
            rareText.text = "(Ultra-Rare)";
            rareText.color = UIManager.colorUltra;
            starColor = UIManager.colorUltra;
        }
        else if (thisTower.subClass.rarity == 5)
        {
            rareText.text = "(Legendary)";
            rareText.color = UIManager.colorLegendary;
            starColor = UIManager.colorLegendary;
        }
        else if (thisTower.subClass.rarity == 6)
        {
            rareText.text = "(Mythic)";
            rareText.color = UIManager.colorMythic;
            starColor = UIManager.colorMythic;
        }
        else if (thisTower.subClass.rarity == 7)
        {
            rareText.text = "(Celestial)";
            rareText.color = UIManager.colorCelestial;
            starColor = UIManager.colorCelestial;
        }
        else if (thisTower.subClass.rarity == 8)
        {
            rareText.text = "(God)";
            rareText.color = UIManager.colorBlack;
            starColor = UIManager.colorBlack;
        }

        //set active stars
        for (int i = 0; i < thisTower.subClass.rarity; i++)
        {
            starsList[i].gameObject.SetActive(true);
            starsList[i].color = starColor;
        }


        levelText.text = "Level " + thisTower.level.ToString("n0");

        if (thisTower.subClass.towerType == 1)
        {
            typeText.text = "Melee";
        }
        else if (thisTower.subClass.towerType == 2)
        {
            typeText.text = "Range";
        }
        else if (thisTower.subClass.towerType == 3)
        {
            typeText.text = "Mage";
        }

        // Lines in order: damage per hit, DPS, crit chance, seconds between attacks, range and
        // kills.
        statsText.text =
            UIManager.Instance.convertNumberFormat(thisTower.getDmg(true).ToString("0"))
            + "\n"
            + UIManager.Instance.convertNumberFormat(thisTower.getDps(true, false, false).ToString("0"))
            + "\n"
            + thisTower.getCritChance(true).ToString("n0") + "%"
            + "\n"
            + thisTower.getAttSpeed(true).ToString("f2")
            + "\n"
            + thisTower.getRange(true).ToString("f2")
            + "\n"
            + thisTower.statKills.ToString("n0")
            ;

        spellIcon.sprite = thisTower.subClass.activeSprite;
        spellName.text = thisTower.subClass.activeTitle;
        // A 16 s cooldown shows "(16 sec cooldown)"; 999 or more shows as always active.
        if (thisTower.getSpellCooldownTime(true) < 999f)
        {
            spellCooldown.text = "(" + thisTower.getSpellCooldownTime(true) + " sec cooldown)";
        }
        else
        {
            spellCooldown.text = "(always active)";
        }
        spellDesc.text = thisTower.subClass.activeDesc;

        tierLevelText.text = "Tier " + thisTower.tierLevel;
        // Matches getDps's 25% per tier above 1: tier 3 shows +50%, and a tier below 1 shows +0%.
        int tierBonus = 25 * (thisTower.tierLevel - 1);
        if (tierBonus < 0)
        {
            tierBonus = 0;
        }
        tierBonusText.text = "+" + tierBonus.ToString("n0") + "% Damage";

        // Progress within the current tier: last 100, current 150 and next 300 show "50 / 200 exp"
        // and a slider at 0.25.
        tierNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt)
            + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";
        tierSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (thisTower.nextTierAmt - thisTower.lastTierAmt);
    }


    //buttons

    public void clickExitButton()
    {
        //tut check
        if (DataManager.Instance.onTutNum == 2)
        {
            // Closing at tutorial step 2 also hides the main menu and the new-towers panel and
            // moves to step 3.
            UIManager.Instance.mainMenu.SetActive(false);
            UIManager.Instance.tut25NewTowersPanel.SetActive(false);
            DataManager.Instance.onTutNum = 3;
            UIManager.Instance.doTutorial();
        }

        this.gameObject.SetActive(false);
    }
}
