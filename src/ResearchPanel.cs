/*
 * Shows six research upgrades bought with gems and five skills bought with gold, and applies
 * purchases to the level counters on GameManager.Instance. updatePanel rebuilds every label, cost,
 * cap and button state from those counters. OnEnable runs it when the panel opens, and each click
 * handler runs it after a purchase. Research costs are cached in the resCost fields by updatePanel
 * and charged by clickedResearchUpgrade. Skill costs are recomputed in both places from matching
 * formulas.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchPanel : MonoBehaviour
{
    [Header("TEXT -- resLevel")]
    public Text resLevel1;
    public Text resLevel2;
    public Text resLevel3;
    public Text resLevel4;
    public Text resLevel5;
    public Text resLevel6;

    [Header("TEXT -- resDesc")]
    public Text resDesc1;
    public Text resDesc2;
    public Text resDesc3;
    public Text resDesc4;
    public Text resDesc5;
    public Text resDesc6;

    [Header("TEXT -- resButton")]
    public Button resButton1;
    public Button resButton2;
    public Button resButton3;
    public Button resButton4;
    public Button resButton5;
    public Button resButton6;

    [Header("TEXT -- resButtonCost")]
    public Text resButtonCost1;
    public Text resButtonCost2;
    public Text resButtonCost3;
    public Text resButtonCost4;
    public Text resButtonCost5;
    public Text resButtonCost6;
    
    [Header("COVERS")]
    public GameObject resCover1;
    public GameObject resCover2;
    public GameObject resCover3;
    public GameObject resCover4;
    public GameObject resCover5;
    public GameObject resCover6;
    
    /// <summary>
    /// Written by updatePanel and charged by clickedResearchUpgrade, so they hold the cost for the
    /// level at the last refresh. A level change without a refresh would make the charge differ
    /// from the next shown cost.
    /// </summary>
    private int resCost1;
    private int resCost2;
    private int resCost3;
    private int resCost4;
    private int resCost5;
    private int resCost6;
    
    [Header("TEXT -- skillLevel")]
    public Text skillLevel1;
    public Text skillLevel2;
    public Text skillLevel3;
    public Text skillLevel4;
    public Text skillLevel5;

    [Header("TEXT -- skillDesc")]
    public Text skillDesc1;
    public Text skillDesc2;
    public Text skillDesc3;
    public Text skillDesc4;
    public Text skillDesc5;

    [Header("TEXT -- skillButton")]
    public Button skillButton1;
    public Button skillButton2;
    public Button skillButton3;
    public Button skillButton4;
    public Button skillButton5;

    [Header("TEXT -- skillButtonCost")]
    public Text skillButtonCost1;
    public Text skillButtonCost2;
    public Text skillButtonCost3;
    public Text skillButtonCost4;
    public Text skillButtonCost5;
    
    [Header("COVERS")]
    public GameObject skillCoverMax1;
    public GameObject skillCoverMax2;
    public GameObject skillCoverMax3;
    public GameObject skillCoverMax4;
    public GameObject skillCoverMax5;
    public GameObject skillCoverLocked1;
    public GameObject skillCoverLocked2;
    public GameObject skillCoverLocked3;
    public GameObject skillCoverLocked4;
    public GameObject skillCoverLocked5;

    
    // Functions --
    
    // This script runs when the gameObject is turned on.
    void OnEnable() {
        // Refreshing on enable picks up gems, gold, levels and waves that changed while the panel
        // was hidden.
        updatePanel();
    }
    
    
    // Update the panel.
    private void updatePanel() {
        // Update dmg
        resLevel1.text = "Lv. " + GameManager.Instance.resLvlDamage;
        // Each research bonus is base + (level − 1) × step, floored at base so level 0 reads like
        // level 1. Damage at level 3 gives 10 + 2 × 10 = 30%.
        int bonusPctDmg = 10 + ((GameManager.Instance.resLvlDamage - 1) * 10);
        if (bonusPctDmg < 10) {
            bonusPctDmg = 10;
        }
        resDesc1.text = "Increase all hero damage by " + bonusPctDmg.ToString("n0") + "%.";

        // Update attspd
        resLevel2.text = "Lv. " + GameManager.Instance.resLvlAttSpeed;
        // Attack speed steps by 5: level 4 gives 5 + 15 = 20%.
        int bonusPctAttspd = 5 + ((GameManager.Instance.resLvlAttSpeed - 1) * 5);
        if (bonusPctAttspd < 5) {
            bonusPctAttspd = 5;
        }
        resDesc2.text = "Increase all hero attack speed by " + bonusPctAttspd.ToString("n0") + "%.";

        // Update crit chance
        resLevel3.text = "Lv. " + GameManager.Instance.resLvlCritChance;
        // Crit chance adds 1% per level, so level 6 shows 6%.
        int bonusPctCrit = 1 + ((GameManager.Instance.resLvlCritChance - 1) * 1);
        if (bonusPctCrit < 1) {
            bonusPctCrit = 1;
        }
        resDesc3.text = "Increase all hero critical hit chance by " + bonusPctCrit.ToString("n0") + "%.";

        // Update crit damage
        resLevel4.text = "Lv. " + GameManager.Instance.resLvlCritDamage;
        // Crit damage steps by 10: level 2 shows 20%.
        int bonusPctCritDmg = 10 + ((GameManager.Instance.resLvlCritDamage - 1) * 10);
        if (bonusPctCritDmg < 10) {
            bonusPctCritDmg = 10;
        }
        resDesc4.text = "Increase all hero critical hit damage by " + bonusPctCritDmg.ToString("n0") + "%.";

        // Update range
        resLevel5.text = "Lv. " + GameManager.Instance.resLvlRange;
        int bonusPctRng = 10 + ((GameManager.Instance.resLvlRange - 1) * 10);
        if (bonusPctRng < 10) {
            bonusPctRng = 10;
        }
        resDesc5.text = "Increase all hero attack range by " + bonusPctRng.ToString("n0") + "%.";
        
        // Update spell cd
        resLevel6.text = "Lv. " + GameManager.Instance.resLvlSpellCd;
        // Spell cooldown steps by 5: level 3 shows 15%.
        int bonusPctSpellCd = 5 + ((GameManager.Instance.resLvlSpellCd - 1) * 5);
        if (bonusPctSpellCd < 5) {
            bonusPctSpellCd = 5;
        }
        resDesc6.text = "Reduce all hero spell cooldown by " + bonusPctSpellCd.ToString("n0") + "%.";
        
        
        // Damage costs 5 more gems per level: at level 3 the next upgrade costs 50 + 15 = 65.
        resCost1 = 50 + (5 * GameManager.Instance.resLvlDamage);
        resButtonCost1.text = resCost1.ToString();
        
        // Below the cap, the button shows and is enabled only when gems cover the cost, with green
        // or grey cost text. At the cap, the button is hidden and the cover shown. Disabling the
        // Button component stops it responding to clicks while it stays visible.
        if (GameManager.Instance.resLvlDamage < 9999) {
            resButton1.gameObject.SetActive(true);
            resCover1.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost1) {
                resButton1.enabled = true;
                resButtonCost1.color = UIManager.colorGreen;
            }
            else {
                resButton1.enabled = false;
                resButtonCost1.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton1.gameObject.SetActive(false);
            resCover1.SetActive(true);
        }
        
        // Attack speed, crit chance, range and spell cooldown cost 80 + 10 per level: at level 2
        // that is 100 gems.
        resCost2 = 80 + (10 * GameManager.Instance.resLvlAttSpeed);
        resButtonCost2.text = resCost2.ToString();
        
        // The cap is 5 plus auraLvl7, so each auraLvl7 level allows one more upgrade; with
        // auraLvl7 at 2, the button hides at level 7.
        if (GameManager.Instance.resLvlAttSpeed < 5 + GameManager.Instance.auraLvl7) {
            resButton2.gameObject.SetActive(true);
            resCover2.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost2) {
                resButton2.enabled = true;
                resButtonCost2.color = UIManager.colorGreen;
            }
            else {
                resButton2.enabled = false;
                resButtonCost2.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton2.gameObject.SetActive(false);
            resCover2.SetActive(true);
        }
        
        resCost3 = 80 + (10 * GameManager.Instance.resLvlCritChance);
        resButtonCost3.text = resCost3.ToString();
        
        // Crit chance starts from a cap of 10 and also moves with auraLvl7.
        if (GameManager.Instance.resLvlCritChance < 10 + GameManager.Instance.auraLvl7) {
            resButton3.gameObject.SetActive(true);
            resCover3.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost3) {
                resButton3.enabled = true;
                resButtonCost3.color = UIManager.colorGreen;
            }
            else {
                resButton3.enabled = false;
                resButtonCost3.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton3.gameObject.SetActive(false);
            resCover3.SetActive(true);
        }
        
        // Crit damage uses the cheaper 50 + 5 per level formula, like damage: level 4 costs 70.
        resCost4 = 50 + (5 * GameManager.Instance.resLvlCritDamage);
        resButtonCost4.text = resCost4.ToString();
        
        // Crit damage shares the 10 plus auraLvl7 cap with crit chance.
        if (GameManager.Instance.resLvlCritDamage < 10 + GameManager.Instance.auraLvl7) {
            resButton4.gameObject.SetActive(true);
            resCover4.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost4) {
                resButton4.enabled = true;
                resButtonCost4.color = UIManager.colorGreen;
            }
            else {
                resButton4.enabled = false;
                resButtonCost4.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton4.gameObject.SetActive(false);
            resCover4.SetActive(true);
        }
        
        resCost5 = 80 + (10 * GameManager.Instance.resLvlRange);
        resButtonCost5.text = resCost5.ToString();
        
        // Range has a fixed cap of 5 that auraLvl7 does not change.
        if (GameManager.Instance.resLvlRange < 5) {
            resButton5.gameObject.SetActive(true);
            resCover5.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost5) {
                resButton5.enabled = true;
                resButtonCost5.color = UIManager.colorGreen;
            }
            else {
                resButton5.enabled = false;
                resButtonCost5.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton5.gameObject.SetActive(false);
            resCover5.SetActive(true);
        }
        
        resCost6 = 80 + (10 * GameManager.Instance.resLvlSpellCd);
        resButtonCost6.text = resCost6.ToString();
        
        // Spell cooldown also has a fixed cap of 5; at level 0 the first upgrade costs 80.
        if (GameManager.Instance.resLvlSpellCd < 5) {
            resButton6.gameObject.SetActive(true);
            resCover6.SetActive(false);
            
            if (GameManager.Instance.resGems >= resCost6) {
                resButton6.enabled = true;
                resButtonCost6.color = UIManager.colorGreen;
            }
            else {
                resButton6.enabled = false;
                resButtonCost6.color = UIManager.colorGreyDark;
            }
        }
        else {
            resButton6.gameObject.SetActive(false);
            resCover6.SetActive(true);
        }
        
        
        
        
        
        
        // Skill levels are shown raw; a level below 1 still gets the floored base values in the
        // descriptions below.
        skillLevel1.text = "Lv. " + GameManager.Instance.resLvlSkill1;
        skillLevel2.text = "Lv. " + GameManager.Instance.resLvlSkill2;
        skillLevel3.text = "Lv. " + GameManager.Instance.resLvlSkill3;
        skillLevel4.text = "Lv. " + GameManager.Instance.resLvlSkill4;
        skillLevel5.text = "Lv. " + GameManager.Instance.resLvlSkill5;

        int skill1Lvl = GameManager.Instance.resLvlSkill1;
        int skill1LvlDiff = ((skill1Lvl - 1) * 25);
        // Skill 1 damage is level² × (150 + (level − 1) × 25). Level 2 gives 4 × 175 = 700 and
        // level 3 gives 9 × 200 = 1,800. Level 0 computes 0 and is floored to 150. The product is
        // formed in int before it is stored as a double.
        double dmgAmt = skill1Lvl * skill1Lvl * (150 + skill1LvlDiff);
        if (dmgAmt < 150) {
            dmgAmt = 150;
        }
        skillDesc1.text = "Instantly deal " + UIManager.Instance.convertNumberFormat(dmgAmt.ToString("0")) + " damage to all enemies and removes shields.";

        // Update damage buff
        int skill2Lvl = GameManager.Instance.resLvlSkill2;
        // Despite its name, this holds the damage-buff percentage: 100 plus 15 per level above 1,
        // so level 3 shows +130%.
        int gold = 100 + ((skill2Lvl - 1) * 15);
        if (gold < 100) {
            gold = 100;
        }
        skillDesc2.text = "All heroes gain +" + gold.ToString("n0") + "% damage for 15 seconds.";

        int skill3Lvl = GameManager.Instance.resLvlSkill3;
        // Health depletion adds 5% per level: level 3 shows 20%.
        int skill3Amt = 10 + ((skill3Lvl - 1) * 5);
        if (skill3Amt < 10) {
            skill3Amt = 10;
        }
        skillDesc3.text = "Instantly deplete " + skill3Amt.ToString("n0") + "% of all enemy health (half dmg to bosses).";

        int skill4Lvl = GameManager.Instance.resLvlSkill4;
        // The attack speed buff adds 5% per level from 30: level 2 shows 35%.
        int skill4Amt = 30 + ((skill4Lvl - 1) * 5);
        if (skill4Amt < 30) {
            skill4Amt = 30;
        }
        skillDesc4.text = "All heroes gain +" + skill4Amt.ToString("n0") + "% attack speed for 15 seconds.";

        int skill5Lvl = GameManager.Instance.resLvlSkill5;
        // Freeze lasts 0.25 s longer per level, shown with two decimals by "f2": level 3 gives
        // "3.50".
        float skill5Amt = 3f + ((skill5Lvl - 1) * 0.25f);
        if (skill5Amt < 3f) {
            skill5Amt = 3f;
        }
        skillDesc5.text = "Instantly freeze all enemies for " + skill5Amt.ToString("f2") + " seconds.";




        // Each skill unlocks once the highest wave passes its threshold: above 0, 20, 40, 60 and
        // 80 for skills 1 to 5. While locked, the button and max cover are hidden and the lock
        // cover is shown.
        if (GameManager.Instance.statHighestWave > 0) {
            skillCoverLocked1.SetActive(false);

            // Skill 1 caps at 250. The next level costs (level + 1) × (100 + 5 × level): going
            // from level 2 costs 3 × 110 = 330 gold. Only this cost goes through
            // convertNumberFormat.
            if (GameManager.Instance.resLvlSkill1 < 250) {
                skillButton1.gameObject.SetActive(true);
                skillCoverMax1.SetActive(false);

                int _button1Cost = (GameManager.Instance.resLvlSkill1 + 1) * (100 + (GameManager.Instance.resLvlSkill1 * 5));
                skillButtonCost1.text = UIManager.Instance.convertNumberFormat(_button1Cost.ToString("0"));

                if (GameManager.Instance.resGold >= _button1Cost) {
                    skillButton1.enabled = true;
                    skillButtonCost1.color = UIManager.colorGreen;
                }
                else {
                    skillButton1.enabled = false;
                    skillButtonCost1.color = UIManager.colorGreyDark;
                }
            }
            else {
                skillButton1.gameObject.SetActive(false);
                skillCoverMax1.SetActive(true);
            }
        }
        else {
            // All three skill 1 objects are set on every refresh, so no state from an earlier
            // refresh survives.
            skillButton1.gameObject.SetActive(false);
            skillCoverMax1.SetActive(false);
            skillCoverLocked1.SetActive(true);
        }


        if (GameManager.Instance.statHighestWave > 20) {
            skillCoverLocked2.SetActive(false);

            // Skill 2 caps at 10 and costs 200 × the next level: from level 4 the upgrade costs
            // 1,000 gold.
            if (GameManager.Instance.resLvlSkill2 < 10) {
                skillButton2.gameObject.SetActive(true);
                skillCoverMax2.SetActive(false);

                int _button2Cost = (GameManager.Instance.resLvlSkill2 + 1) * 200;
                skillButtonCost2.text = _button2Cost.ToString("0");

                if (GameManager.Instance.resGold >= _button2Cost) {
                    skillButton2.enabled = true;
                    skillButtonCost2.color = UIManager.colorGreen;
                }
                else {
                    skillButton2.enabled = false;
                    skillButtonCost2.color = UIManager.colorGreyDark;
                }
            }
            else {
                skillButton2.gameObject.SetActive(false);
                skillCoverMax2.SetActive(true);
            }
        }
        else {
            skillButton2.gameObject.SetActive(false);
            skillCoverMax2.SetActive(false);
            skillCoverLocked2.SetActive(true);
        }


        if (GameManager.Instance.statHighestWave > 40) {
            skillCoverLocked3.SetActive(false);

            // Skill 3 caps at 5 and costs 300 × the next level.
            if (GameManager.Instance.resLvlSkill3 < 5) {
                skillButton3.gameObject.SetActive(true);
                skillCoverMax3.SetActive(false);

                int _button3Cost = (GameManager.Instance.resLvlSkill3 + 1) * 300;
                skillButtonCost3.text = _button3Cost.ToString("0");

                if (GameManager.Instance.resGold >= _button3Cost) {
                    skillButton3.enabled = true;
                    skillButtonCost3.color = UIManager.colorGreen;
                }
                else {
                    skillButton3.enabled = false;
                    skillButtonCost3.color = UIManager.colorGreyDark;
                }
            }
            else {
                skillButton3.gameObject.SetActive(false);
                skillCoverMax3.SetActive(true);
            }
        }
        else {
            skillButton3.gameObject.SetActive(false);
            skillCoverMax3.SetActive(false);
            skillCoverLocked3.SetActive(true);
        }


        if (GameManager.Instance.statHighestWave > 60) {
            skillCoverLocked4.SetActive(false);

            // Skill 4 caps at 5 and costs 400 × the next level.
            if (GameManager.Instance.resLvlSkill4 < 5) {
                skillButton4.gameObject.SetActive(true);
                skillCoverMax4.SetActive(false);

                int _button4Cost = (GameManager.Instance.resLvlSkill4 + 1) * 400;
                skillButtonCost4.text = _button4Cost.ToString("0");

                if (GameManager.Instance.resGold >= _button4Cost) {
                    skillButton4.enabled = true;
                    skillButtonCost4.color = UIManager.colorGreen;
                }
                else {
                    skillButton4.enabled = false;
                    skillButtonCost4.color = UIManager.colorGreyDark;
                }
            }
            else {
                skillButton4.gameObject.SetActive(false);
                skillCoverMax4.SetActive(true);
            }
        }
        else {
            skillButton4.gameObject.SetActive(false);
            skillCoverMax4.SetActive(false);
            skillCoverLocked4.SetActive(true);
        }


        if (GameManager.Instance.statHighestWave > 80) {
            skillCoverLocked5.SetActive(false);

            // Skill 5 caps at 10 and costs 500 × the next level: from level 0, 500 gold.
            if (GameManager.Instance.resLvlSkill5 < 10) {
                skillButton5.gameObject.SetActive(true);
                skillCoverMax5.SetActive(false);

                int _button5Cost = (GameManager.Instance.resLvlSkill5 + 1) * 500;
                skillButtonCost5.text = _button5Cost.ToString("0");

                if (GameManager.Instance.resGold >= _button5Cost) {
                    skillButton5.enabled = true;
                    skillButtonCost5.color = UIManager.colorGreen;
                }
                else {
                    skillButton5.enabled = false;
                    skillButtonCost5.color = UIManager.colorGreyDark;
                }
            }
            else {
                skillButton5.gameObject.SetActive(false);
                skillCoverMax5.SetActive(true);
            }
        }
        else {
            skillButton5.gameObject.SetActive(false);
            skillCoverMax5.SetActive(false);
            skillCoverLocked5.SetActive(true);
        }
    }


    // Upgrade a research effect.
    public void clickedResearchUpgrade(int _num) {
        
        // An unknown _num leaves the cost at 0 and changes no level; the panel is still refreshed.
        int _cost = 0;
        
        // Damage
        if (_num == 1) {
            // Charges the cost cached at the last refresh, which was computed for the level before
            // this increment.
            _cost = resCost1;
            GameManager.Instance.resLvlDamage++;
        }
        // Atttack Speed
        else if (_num == 2) {
            _cost = resCost2;
            GameManager.Instance.resLvlAttSpeed++;
        }
        // Crit Chance
        else if (_num == 3) {
            _cost = resCost3;
            GameManager.Instance.resLvlCritChance++;
        }
        // Crit Damage
        else if (_num == 4) {
            _cost = resCost4;
            GameManager.Instance.resLvlCritDamage++;
        }
        // Range
        else if (_num == 5) {
            _cost = resCost5;
            GameManager.Instance.resLvlRange++;
        }
        // Spell Cooldown
        else if (_num == 6) {
            _cost = resCost6;
            GameManager.Instance.resLvlSpellCd++;
        }


        // Charge the player and update the panel.
        GameManager.Instance.resGems -= _cost;

        // Refreshing recomputes the cached costs for the new levels and rechecks affordability and
        // caps before the next click.
        updatePanel();
        UIManager.Instance.updateResourcePanel();
    }


    // Upgrade a skill.
    public void clickedSkillUpgrade(int _num) {
        int _cost = 0;

        if (_num == 1) {
            // This matches the formula in updatePanel and is evaluated before the increment, so
            // the charge equals the cost that was shown. Changing either formula alone would make
            // them disagree.
            _cost = (GameManager.Instance.resLvlSkill1 + 1) * (100 + (GameManager.Instance.resLvlSkill1 * 5));
            GameManager.Instance.resLvlSkill1++;
        }
        else if (_num == 2) {
            _cost = (GameManager.Instance.resLvlSkill2 + 1) * 200;
            GameManager.Instance.resLvlSkill2++;
        }
        else if (_num == 3) {
            _cost = (GameManager.Instance.resLvlSkill3 + 1) * 300;
            GameManager.Instance.resLvlSkill3++;
        }
        else if (_num == 4) {
            _cost = (GameManager.Instance.resLvlSkill4 + 1) * 400;
            GameManager.Instance.resLvlSkill4++;
        }
        else if (_num == 5) {
            _cost = (GameManager.Instance.resLvlSkill5 + 1) * 500;
            GameManager.Instance.resLvlSkill5++;
        }



        // Gold is subtracted without a balance check; only the button states from updatePanel
        // limit this.
        GameManager.Instance.resGold -= _cost;


        updatePanel();
        UIManager.Instance.updateResourcePanel();
        // The skill panel is refreshed as well, because the skill levels it depends on have just
        // changed.
        UIManager.Instance.updateSkillPanel();
    }
}
