/*
 * Each frame, Update advances an attack timer and a spell cooldown on game-speed time. It keeps or
 * picks a target enemy in range, lets TowerManager's focus enemy override that target, and turns
 * the hero toward it. When the timer reaches the attack interval, attackEnemy plays a random clip
 * and schedules dealDmg partway through it. dealDmg rolls a crit, computes the damage and hands it
 * to a pooled projectile. The getters stack upgrade, collection, artifact, card and boost bonuses
 * read from GameManager into damage, speed, range and cooldown values. saveData and loadData
 * round-trip the serializable fields as JSON, and loadData then relinks the placement and
 * components.
 */
using UnityEngine;

[System.Serializable]
public class Tower : MonoBehaviour
{
    [Header("Initialization")]
    public int onPlaceNum;
    /// <summary>
    /// Same one-based placement number, used on challenge maps; NonSerialized keeps it out of the
    /// JSON that saveData writes.
    /// </summary>
    [System.NonSerialized] public int onPlaceNumChallenge;
    public bool isUnlocked;

    [Header("General")]
    public int attPriority = 0; //0:closest, 1:HP High, 2:HP Low, 3:no attack

    [Header("Upgrades")]
    public int level;
    public int levelCost = 0;
    /// <summary>
    /// Starting value of getDps; every bonus there multiplies it.
    /// </summary>
    public double baseDps;
    /// <summary>
    /// getDps adds 25% per tier above 1, so tier 1 gives x1 and tier 3 gives x1.5.
    /// </summary>
    public int tierLevel;
    /// <summary>
    /// currTierAmt, lastTierAmt and nextTierAmt are experience totals; TowerInfoMenu shows progress
    /// within the tier as (curr - last) / (next - last).
    /// </summary>
    public int currTierAmt = 0;
    public int lastTierAmt = 0;
    public int nextTierAmt;
    public int nextLevelMilestone;
    /// <summary>
    /// A plain multiplier in getDps, so 1 means no bonus and 0 makes every damage value 0.
    /// </summary>
    public float milestonesBonus;

    [Header("Spells")]
    [System.NonSerialized] public bool spellActive;
    /// <summary>
    /// Counted down in Update with game-speed time; the spell goes off on the first attack after
    /// this reaches 0 or less.
    /// </summary>
    [System.NonSerialized] public float spellCooldownTimer;
    /// <summary>
    /// While set, dealDmg gives projectiles from the listed range heroes their bounce count and
    /// bounce damage ratio.
    /// </summary>
    [System.NonSerialized] public bool isCastingSpell;

    [Header("Stats")]
    public int statKills = 0;

    [Header("Enemy Stuff")]
    [System.NonSerialized] public Enemy targetEnemy;
    private Enemy savedEnemy; //actual enemy to be damaged
    /// <summary>
    /// savedEnemyIsCrit and savedEnemyDmg hold dealDmg's roll only long enough to copy it into the
    /// projectile.
    /// </summary>
    private bool savedEnemyIsCrit;
    private double savedEnemyDmg;

    //for saving and loading
    [System.NonSerialized] public TowerSubClass subClass;
    [System.NonSerialized] public Animator animator;

    /// <summary>
    /// Scaled seconds since the last attack; Update stops adding to it at 10 and resets it to 0
    /// when it attacks.
    /// </summary>
    private float attSpeedTimer;

    public string saveData()
    {
        // JsonUtility writes this component's serializable fields, so the NonSerialized references
        // and timers are not stored.
        return JsonUtility.ToJson(this);
    }

    public void loadData(string _loadData)
    {
        // Overwrites fields on the existing component in place; subClass and animator are fetched
        // again because the JSON does not carry them.
        JsonUtility.FromJsonOverwrite(_loadData, this);
        subClass = GetComponent<TowerSubClass>();
        animator = GetComponent<Animator>();
        // A stored placement number of 3 maps to listTowerPlacements[2]; that placement is pointed
        // at this hero and the active hero count goes up by one.
        if (onPlaceNum > 0)
        {
            this.transform.position = TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].gameObject.transform.position;
            TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].thisTower = this;
            TowerManager.Instance.listTowerPlacements[onPlaceNum - 1].updatePlacementObject();
            TowerManager.Instance.numActiveTowers++;
        }
        // The spell starts on a full cooldown after loading.
        spellCooldownTimer = getSpellCooldownTime(false);
    }

    //enemy search and kill stuff

    private Enemy getTargetEnemy()
    {
        //get an enemy target
        Enemy tempEnemy = null;
        // One pass over the live enemy list keeps the best candidate for attPriority. The starting
        // values of Infinity and 0 let the first enemy in range win, and on ties the earlier enemy
        // is kept.
        float closestDist = Mathf.Infinity;
        double highestHp = 0;
        double lowestHp = Mathf.Infinity;

        if (attPriority == 3)
        {
            return null;

        } else
        {
            for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
            {
                Enemy checkEnemy = EnemyManager.Instance.listCurrEnemies[i];

                // Skips enemies outside the game area, the current target, the enemy whose hit is
                // still pending, and any enemy whose shieldType equals this hero's towerType.
                if (checkEnemy.isInGameArea && checkEnemy != targetEnemy && checkEnemy != savedEnemy && subClass.towerType != checkEnemy.shieldType)
                {
                    Vector3 toEnemy = checkEnemy.transform.position - transform.position;
                    if (toEnemy.magnitude <= getRange(false))
                    {
                        if (attPriority == 0) //closest
                        {
                            if (toEnemy.magnitude < closestDist)
                            {
                                closestDist = toEnemy.magnitude;
                                tempEnemy = checkEnemy;
                            }
                        }
                        else if (attPriority == 1) //high hp
                        {
                            // Because highestHp starts at 0, an enemy at 0 HP or below is never
                            // picked for this priority.
                            if (checkEnemy.currHp > highestHp)
                            {
                                highestHp = checkEnemy.currHp;
                                tempEnemy = checkEnemy;
                            }
                        }
                        else if (attPriority == 2) //low hp
                        {
                            if (checkEnemy.currHp < lowestHp)
                            {
                                lowestHp = checkEnemy.currHp;
                                tempEnemy = checkEnemy;
                            }
                        }
                    }
                }
            }
            // Null when nothing qualifies; Update then treats the hero as having no target.
            return tempEnemy;
        }
    }
    /// <summary>
    /// Starts one attack: it plays a random clip, fits the clip into the attack interval, locks the
    /// target into savedEnemy and schedules dealDmg for a third of the clip's length.
    /// </summary>
    private void attackEnemy()
    {
        //animation
        int rand = Random.Range(0, 3);
        // The integer Random.Range excludes its max, so the roll is 0, 1 or 2, one per clip.
        if (rand == 0)
        {
            animator.Play("Attack1");
        }
        else if (rand == 1)
        {
            animator.Play("Attack2");
        }
        else if (rand == 2)
        {
            animator.Play("Attack3");
        }

        //correct hit anim to sync with timer
        float animatorDuration = animator.GetCurrentAnimatorStateInfo(0).length;
        // Attack interval in real seconds: at 2x speed a 1 s interval becomes 0.5 s.
        float attAnimSpeed = getAttSpeed(false) / GameManager.Instance.settings2xSpeed;

        // A clip longer than the interval is sped up by the ratio. A 1.2 s clip with a 0.75 s
        // interval gets AnimSpeed 1.6, and its duration becomes 0.75 s.
        if (animatorDuration > attAnimSpeed)
        {
            float mod = animatorDuration / attAnimSpeed;
            animator.SetFloat("AnimSpeed", mod);
            animatorDuration *= attAnimSpeed / animatorDuration; //reassign
        }

        //set the actual damage enemy
        savedEnemy = targetEnemy;

        //find dmg before impact
        float dmgTimer = animatorDuration * 0.33f;
        // Following that example, damage lands about 0.25 s after the attack starts, on the enemy
        // locked in savedEnemy even if targetEnemy changes meanwhile.
        Invoke("dealDmg", dmgTimer);
    }

    //invoked partway through the attack animation
    private void dealDmg()
    {
        if (savedEnemy != null)
        {
            //calculate dmg
            savedEnemyIsCrit = false;
            // The roll is a float from 0 to 100 and crits when it is at or below the integer
            // chance, so 15 gives about a 15% crit rate and 100 or more always crits.
            float rand = Random.Range(0f, 100f);
            if (rand <= getCritChance(false))
            {
                savedEnemyIsCrit = true;
                savedEnemyDmg = getCritDmg(false);
            }
            else
            {
                savedEnemyIsCrit = false;
                savedEnemyDmg = getDmg(false);
            }

            //drop target if this hit kills it
            if ((savedEnemy.currHp - savedEnemyDmg) <= 0)
            {
                // Clearing the target when this hit is predicted to kill lets Update look for a
                // new enemy on the next frame instead of waiting for the projectile; the damage
                // itself still travels with the projectile.
                targetEnemy = null;
            }
        }

        // A projectile is sent only if the locked enemy is still alive when the wind-up ends.
        if (savedEnemy != null && savedEnemy.currHp > 0)
        {
            //spawn projectile from pool
            Projectile thisProjectile = null;
            // Takes the first inactive projectile in the pool; when all are active, no projectile
            // is sent and this attack deals no damage.
            for (int i = 0; i < subClass.projectilePool.Count; i++)
            {
                if (!subClass.projectilePool[i].gameObject.activeSelf)
                {
                    thisProjectile = subClass.projectilePool[i];
                    break;
                }
            }

            if (thisProjectile != null)
            {
                // The projectile spawns half a unit above the hero.
                thisProjectile.transform.position = this.transform.position + new Vector3(0f, 0.5f, 0f);
                thisProjectile.fromTower = this;
                thisProjectile.targetEnemy = savedEnemy;
                thisProjectile.dmgAmt = savedEnemyDmg;
                thisProjectile.isCrit = savedEnemyIsCrit;

                //mage spell type bounce
                if (subClass.towerType == 2 && isCastingSpell) //range towertype
                {
                    // The bounce count and the share of damage each bounce carries depend on
                    // towerID; other IDs get no bounce values set here.
                    if (subClass.towerID == 222) //towers with spell one bounce
                    {
                        thisProjectile.bouncesRemaining = 1;
                        thisProjectile.bounceDmgRatio = 0.25f;
                    }
                    else if (subClass.towerID == 242) //towers with spell one bounce
                    {
                        thisProjectile.bouncesRemaining = 1;
                        thisProjectile.bounceDmgRatio = 0.33f;
                    }
                    else if (subClass.towerID == 252) //towers with spell two bounce
                    {
                        thisProjectile.bouncesRemaining = 2;
                        thisProjectile.bounceDmgRatio = 0.4f;
                    }
                    else if (subClass.towerID == 271) //towers with spell two bounce
                    {
                        thisProjectile.bouncesRemaining = 2;
                        thisProjectile.bounceDmgRatio = 0.5f;
                    }
                    else if (subClass.towerID == 281) //towers with spell three bounce
                    {
                        thisProjectile.bouncesRemaining = 3;
                        thisProjectile.bounceDmgRatio = 0.75f;
                    }
                }

                // Activating the projectile hands the hit over to it; the hero keeps no reference
                // to it.
                thisProjectile.gameObject.SetActive(true);
            }
        }
        // savedEnemy is cleared on every path, so getTargetEnemy can choose that enemy again.
        savedEnemy = null;
    }

    //getter methods

    public float getAttSpeed(bool bypassSkills)
    {
        //what gets displayed
        float attSpeed = 0f;
        // Returns the seconds between attacks, so lower is faster. Average (1 s) with
        // resLvlAttSpeed 4 gives 0.8; skill 4 at level 3 cuts another 0.4, giving 0.48. A speed
        // not matched here leaves 0, which the floor raises to 0.1.
        if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
        {
            attSpeed = 2f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
        {
            attSpeed = 1.5f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
        {
            attSpeed = 1f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
        {
            attSpeed = 0.75f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
        {
            attSpeed = 0.5f;
        }

        //speed upgrade
        attSpeed *= 1f - (GameManager.Instance.resLvlAttSpeed * 0.05f);

        //skill
        if (!bypassSkills && GameManager.Instance.skillActive4 > 0)
        {
            float baseBoost = 0.3f;
            float boost = baseBoost + ((GameManager.Instance.resLvlSkill4 - 1) * 0.05f);
            attSpeed *= 1f - boost;
        }

        // The 0.1 s floor keeps stacked cuts from reaching 0 or going negative.
        if (attSpeed <= 0.1f)
        {
            attSpeed = 0.1f;
        }

        return (attSpeed);
    }

    /// <summary>
    /// Builds DPS as a chain of multipliers on baseDps; bonuses inside one artifact or card group
    /// are added first and then multiplied in. bypassSkills drops the skill 2 and video-ad boosts
    /// but not the purchase and tournament doublings.
    /// </summary>
    public double getDps(bool bypassSkills, bool nextLevel, bool nextMilestone)
    {
        double dps = baseDps;
        if (nextLevel)
        {
            // The preview adds 8 before every multiplier, so it scales the same way as the current
            // value.
            dps += 8f; //should equal next level dps
        }

        //handicap
        dps *= subClass.handicap;

        //get att speed rate
        float attSpeedRate = 0f;
        // Base interval for the speed class, the same table that getAttSpeed starts from.
        if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VerySlow)
        {
            attSpeedRate = 2f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Slow)
        {
            attSpeedRate = 1.5f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Average)
        {
            attSpeedRate = 1f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.Fast)
        {
            attSpeedRate = 0.75f;
        }
        else if (subClass.enumSpeed == TowerSubClass.EnumSpeed.VeryFast)
        {
            attSpeedRate = 0.5f;
        }

        //get att speed time
        float attSpeedTime = getAttSpeed(bypassSkills);

        // Base interval over actual interval turns attack-speed cuts into DPS: a 1 s base over a
        // 0.8 s actual interval gives x1.25, and with no cuts the ratio is 1.
        dps *= attSpeedRate / attSpeedTime;

        dps *= milestonesBonus;

        if (nextMilestone)
        {
            dps *= 1.10f;
        }

        // Collection bonus for this hero's rarity: a rarity 3 hero with heroColl3 at 2 gets x1.3.
        if (subClass.rarity == 1)
        {
            dps *= 1f + (GameManager.Instance.heroColl1 * 0.05f);
        }
        else if (subClass.rarity == 2)
        {
            dps *= 1f + (GameManager.Instance.heroColl2 * 0.1f);
        }
        else if (subClass.rarity == 3)
        {
            dps *= 1f + (GameManager.Instance.heroColl3 * 0.15f);
        }
        else if (subClass.rarity == 4)
        {
            dps *= 1f + (GameManager.Instance.heroColl4 * 0.2f);
        }
        else if (subClass.rarity == 5)
        {
            dps *= 1f + (GameManager.Instance.heroColl5 * 0.25f);
        }
        else if (subClass.rarity == 6)
        {
            dps *= 1f + (GameManager.Instance.heroColl6 * 0.3f);
        }
        else if (subClass.rarity == 7)
        {
            dps *= 1f + (GameManager.Instance.heroColl7 * 0.35f);
        }
        else if (subClass.rarity == 8)
        {
            dps *= 1f + (GameManager.Instance.heroColl8 * 0.75f);
        }

        //tier bonus
        dps *= 1f + ((tierLevel - 1) * 0.25f);

        //ad milestone bonus
        dps *= 1f + (GameManager.Instance.adMilestones * 0.1f);

        //resource upgrade
        dps *= 1f + (GameManager.Instance.resLvlDamage * 0.10f);

        //aura artifact
        dps *= 1f + (GameManager.Instance.auraLvl1 * 0.10f);

        //artifacts
        float dmgBonusArti = 1f;
        // Artifact 1 counts for every hero, and only the artifact among 2, 3 and 4 that matches
        // the hero's type adds 6% per level; artLvl1 at 5 and artLvl2 at 3 on a melee hero give
        // 1.28.
        dmgBonusArti += GameManager.Instance.artLvl1 * 0.02f; //level dmg
        if (subClass.towerType == 1) //melee
        {
            dmgBonusArti += GameManager.Instance.artLvl2 * 0.06f;
        }
        else if (subClass.towerType == 2) //range
        {
            dmgBonusArti += GameManager.Instance.artLvl3 * 0.06f;
        }
        else if (subClass.towerType == 3) //mage
        {
            dmgBonusArti += GameManager.Instance.artLvl4 * 0.06f;
        }
        dps *= dmgBonusArti;

        //hero cards
        float heroCardBonus = 1f;
        //all
        heroCardBonus += GameManager.Instance.cardAllDmg1 * 0.02f;
        // Each card count adds its tier's share, 2% to 10% for all heroes and 4% to 20% for the
        // hero's type, so two cardAllDmg3 add 0.12.
        heroCardBonus += GameManager.Instance.cardAllDmg2 * 0.04f;
        heroCardBonus += GameManager.Instance.cardAllDmg3 * 0.06f;
        heroCardBonus += GameManager.Instance.cardAllDmg4 * 0.08f;
        heroCardBonus += GameManager.Instance.cardAllDmg5 * 0.10f;
        //type
        if (subClass.towerType == 1) //melee
        {
            heroCardBonus += GameManager.Instance.cardMeleeDmg1 * 0.04f;
            heroCardBonus += GameManager.Instance.cardMeleeDmg2 * 0.08f;
            heroCardBonus += GameManager.Instance.cardMeleeDmg3 * 0.12f;
            heroCardBonus += GameManager.Instance.cardMeleeDmg4 * 0.16f;
            heroCardBonus += GameManager.Instance.cardMeleeDmg5 * 0.20f;
        }
        else if (subClass.towerType == 2) //range
        {
            heroCardBonus += GameManager.Instance.cardRangeDmg1 * 0.04f;
            heroCardBonus += GameManager.Instance.cardRangeDmg2 * 0.08f;
            heroCardBonus += GameManager.Instance.cardRangeDmg3 * 0.12f;
            heroCardBonus += GameManager.Instance.cardRangeDmg4 * 0.16f;
            heroCardBonus += GameManager.Instance.cardRangeDmg5 * 0.20f;
        }
        else if (subClass.towerType == 3) //mage
        {
            heroCardBonus += GameManager.Instance.cardMageDmg1 * 0.04f;
            heroCardBonus += GameManager.Instance.cardMageDmg2 * 0.08f;
            heroCardBonus += GameManager.Instance.cardMageDmg3 * 0.12f;
            heroCardBonus += GameManager.Instance.cardMageDmg4 * 0.16f;
            heroCardBonus += GameManager.Instance.cardMageDmg5 * 0.20f;
        }
        //multiply
        dps *= heroCardBonus;

        //skill 2
        //skill effect
        if (!bypassSkills)
        {
            if (GameManager.Instance.skillActive2 > 0)
            {
                // Skill 2 at level 1 makes bonus 1 and doubles DPS; at level 3 bonus is 1.3,
                // giving x2.3.
                float bonus = 1f + ((GameManager.Instance.resLvlSkill2 - 1) * 0.15f);
                dps *= 1f + bonus;
            }

            //AD boost video
            if (UIManager.Instance.videoAdDmgBoostTimer > 0f)
            {
                dps *= 2;
            }
        }

        //IAP Double
        if (GameManager.Instance.iap2xHeroDamage)
        {
            dps *= 2;
        }

        //tournament boost
        if (GameManager.Instance.iapTournBoost && GameManager.Instance.tournActive)
        {
            dps *= 2;
        }
        
        // Rounded to a whole number only after every multiplier.
        dps = System.Math.Round(dps, 0);
        return dps;
    }
    /// <summary>
    /// Damage per hit is DPS times the interval, with the same bypassSkills for both: DPS 100 at
    /// 0.8 s gives 80.
    /// </summary>
    public double getDmg(bool bypassSkills)
    {
        double dmg = getDps(bypassSkills, false, false);

        dmg *= getAttSpeed(bypassSkills);

        return (dmg);
    }
    public double getCritDmg(bool bypassSkills)
    {
        // Doubles the per-hit damage, then applies the crit upgrade, artifact 7 and crit card
        // bonuses. An 80 hit with resLvlCritDamage 2 and nothing else gives 160 x 1.2 = 192.
        double dmg = getDmg(bypassSkills) * 2; //base crit dmg is double

        dmg *= 1f + (GameManager.Instance.resLvlCritDamage * 0.10f);

        //artifact 7
        dmg *= 1f + (GameManager.Instance.artLvl7 * 0.05f);

        //hero cards
        float heroCardBonus = 1f;
        heroCardBonus += GameManager.Instance.cardCritDmg1 * 0.03f;
        heroCardBonus += GameManager.Instance.cardCritDmg2 * 0.06f;
        heroCardBonus += GameManager.Instance.cardCritDmg3 * 0.09f;
        heroCardBonus += GameManager.Instance.cardCritDmg4 * 0.12f;
        heroCardBonus += GameManager.Instance.cardCritDmg5 * 0.15f;
        dmg *= heroCardBonus;

        dmg = System.Math.Round(dmg, 0);
        return (dmg);
    }

    public int getCritChance(bool bypassSkills)
    {
        // Crit chance in whole percent, and bypassSkills has no effect. The card bonuses are
        // summed as a float and truncated, so three cardCritChance1 cards (1.5) add 1.
        int critChance = subClass.baseCritChance;

        //resource upgrade
        critChance += GameManager.Instance.resLvlCritChance;

        //artifact
        critChance += GameManager.Instance.artLvl6;

        //hero cards
        float heroCardBonus = 0f;
        heroCardBonus += GameManager.Instance.cardCritChance1 * 0.5f;
        heroCardBonus += GameManager.Instance.cardCritChance2 * 1f;
        heroCardBonus += GameManager.Instance.cardCritChance3 * 1.5f;
        heroCardBonus += GameManager.Instance.cardCritChance4 * 2f;
        heroCardBonus += GameManager.Instance.cardCritChance5 * 2.5f;

        critChance += (int)heroCardBonus;

        return (critChance);
    }

    public float getRange(bool bypassSkills)
    {
        // Attack radius in world units from the range class, plus 10% per resLvlRange level and
        // small card bonuses; bypassSkills has no effect. Average (6) at level 2 gives 7.2.
        float range = 0f;

        if (subClass.enumRange == TowerSubClass.EnumRange.VeryShort)
        {
            range = 4.5f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Short)
        {
            range = 5.25f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Average)
        {
            range = 6f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.Long)
        {
            range = 7.25f;
        }
        else if (subClass.enumRange == TowerSubClass.EnumRange.VeryLong)
        {
            range = 8.5f;
        }

        //resource
        range *= 1f + (GameManager.Instance.resLvlRange * 0.1f);

        //hero cards
        float heroCardBonus = 1;
        heroCardBonus += GameManager.Instance.cardRange1 * 0.005f;
        heroCardBonus += GameManager.Instance.cardRange2 * 0.010f;
        heroCardBonus += GameManager.Instance.cardRange3 * 0.015f;
        heroCardBonus += GameManager.Instance.cardRange4 * 0.020f;
        heroCardBonus += GameManager.Instance.cardRange5 * 0.025f;
        range *= heroCardBonus;

        return (range);
    }

    public float getSpellCooldownTime(bool bypassSkills)
    {
        // Cooldown in seconds, 5% shorter per resLvlSpellCd level: 20 s at level 4 gives 16 s.
        // TowerInfoMenu treats 999 or more as a spell that is always active.
        float cdTime = subClass.activeCooldownTime;
        cdTime *= 1f - (GameManager.Instance.resLvlSpellCd * 0.05f);
        return (cdTime);
    }

    /// <summary>
    /// Frame loop. Its guards run in order: nothing happens until the game is loaded, while the
    /// hero has no placement for the current map type, or after defeat, and while paused it only
    /// forces the Idle clip.
    /// </summary>
    private void Update()
    {
        //manual load game
        if (!SceneLoadManager.Instance.gameIsLoaded)
        {
            return;
        }

        //return if not placed
        if (!UIManager.Instance.isPlayingChallengeMap && !UIManager.Instance.isLoadingChallengeMap && onPlaceNum == 0)
        {
            return;
        }

        //return if not placed but playing challenge
        if (UIManager.Instance.isPlayingChallengeMap || UIManager.Instance.isLoadingChallengeMap)
        {
            if (onPlaceNumChallenge == 0)
            {
                return;
            }
        }

        //pause tower animation
        if (UIManager.Instance.gameIsPaused)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                animator.Play("Idle");
            }
            return;
        }

        //return if game over
        if (UIManager.Instance.defeatPanel.activeSelf)
        {
            return;
        }

        //att speed timer
        float dt = Time.deltaTime * GameManager.Instance.settings2xSpeed;
        // Both timers run on game-speed time. The cap of 10 stops growth while idle, so a waiting
        // hero attacks as soon as it has a target.
        if (attSpeedTimer < 10f)
        {
            attSpeedTimer += dt;
        }

        //spell cooldown
        if (spellCooldownTimer > 0f)
        {
            spellCooldownTimer -= dt;
        }

        //get enemy target
        if (targetEnemy == null || targetEnemy.currHp <= 0)
        {
            // A missing or dead target is replaced by the best enemy for attPriority.
            targetEnemy = null;
            targetEnemy = getTargetEnemy(); //gets next enemy target
        }

        //check again if timer ends
        if (targetEnemy == null)
        {
            // The frame ends here with no attack; a target found by this search is used from the
            // next frame.
            targetEnemy = getTargetEnemy();
            return;
        }
        else
        {
            // A target that has walked out of range is dropped, and the next frame searches again.
            if ((targetEnemy.transform.position - transform.position).magnitude > getRange(false))
            {
                targetEnemy = null;
                return;
            }
        }

        //focus enemy overwrite
        Enemy focEnemy = TowerManager.Instance.focusEnemy;
        // TowerManager's focus enemy replaces the target whenever it is within this hero's range,
        // whatever attPriority says.
        if (focEnemy != null && focEnemy.currHp >= 0 && focEnemy != targetEnemy)
        {
            //make sure is within range
            if ((focEnemy.transform.position - transform.position).magnitude <= getRange(false))
            {
                targetEnemy = focEnemy;
            }
        }

        //turn toward target
        this.transform.localRotation = UtilityMethods.SmoothlyLook(this.transform, new Vector3(targetEnemy.transform.position.x, this.transform.position.y, targetEnemy.transform.position.z));

        //do attack
        if (attSpeedTimer >= getAttSpeed(false))
        {
            // Resetting to 0 rather than subtracting the interval drops any overshoot, so there is
            // at most one attack per frame.
            attSpeedTimer = 0;
            attackEnemy();

            //spell stuff
            if (spellCooldownTimer <= 0f)
            {
                //do spell if not on cooldown
                isCastingSpell = true;
                // The spell rides on an attack. isCastingSpell is set before the scheduled dealDmg
                // runs, so this attack's projectile already gets bounce settings, and the cooldown
                // restarts at full length.
                spellCooldownTimer = getSpellCooldownTime(false);
                
                //cast electric particles
                GameObject electricObject = UIManager.Instance.getPoolObject(UIManager.Instance.useSpellParticlesPool);
                // The particle pool may return null; the spell still counts without the effect.
                if (electricObject != null)
                {
                    electricObject.transform.position = new Vector3(this.transform.position.x, 0.1f, this.transform.position.z);
                    electricObject.SetActive(true);
                }

                //mission checks
                if (GameManager.Instance.m4Num == 3)
                {
                    // Only the first of the three mission slots whose number is 3 is advanced.
                    GameManager.Instance.m4CurrVal++;
                }
                else if (GameManager.Instance.m5Num == 3)
                {
                    GameManager.Instance.m5CurrVal++;
                }
                else if (GameManager.Instance.m6Num == 3)
                {
                    GameManager.Instance.m6CurrVal++;
                }

                //stat checks
                GameManager.Instance.statHeroSkillsUsed++;
                GameManager.Instance.checkMissionCompletion();
            }
        }
    }
}
