/*
 * Runs one enemy from its spawn to its death or escape. Start scales speed and hp from the wave
 * number, the enemy's role and type, prestige, settings and upgrade levels, and rolls armour and a
 * skill on late waves. It then claims an hp bar, a shield and a UI follower from UIManager pools.
 * Each frame Update waits out the spawn delay, ticks status timers and bleed damage, and walks the
 * enemy along its waypoint list, causing defeat or removing the enemy at the end. Towers call
 * useSpell and takeDamage, and area effects reach neighbours by radius loops over
 * EnemyManager.listCurrEnemies; any change to a slow must be followed by calcUseMoveSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One instance per spawned enemy. On death or escape it is taken out of
/// EnemyManager.listCurrEnemies, and that shared list is what the splash, area spell, defeat and
/// wave-completion code iterate or count.
/// </summary>
public class Enemy : MonoBehaviour
{

    [Header("General Stats")]
    public int enemyType;    //Types are 1 for zoomer, 2 for tank, 3 for standard.
    /// <summary>
    /// Set in Start and lowered only by takeDamage; once it is zero the guard at the top of
    /// takeDamage and the checks in Update stop acting on this enemy.
    /// </summary>
    public double currHp;
    /// <summary>
    /// Copied from currHp after rounding in Start. The skill 1 revival reads it, and epic bosses
    /// take it from calcEpicBossMaxHp instead, so their currHp can start below it.
    /// </summary>
    public double maxHp;
    /// <summary>
    /// The role flags are tested in a fixed order in Start (mini boss, boss, epic boss, chest
    /// mimic, orc horde), so when more than one is set only the first gets its hp and speed.
    /// </summary>
    public bool isMiniBoss;
    public bool isBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isOrcHorde;
    /// <summary>
    /// Challenge enemies take their hp from EnemyManager.challengeEnemyHp, skip wave scaling,
    /// armour, skills and coin drops, and walk one of three challenge paths chosen by
    /// challengePathNum.
    /// </summary>
    public bool isChallenge;
    /// <summary>
    /// 0 selects listChallengePath1, 1 selects listChallengePath2 and any other value
    /// listChallengePath3, both when the enemy is placed and when it walks.
    /// </summary>
    public int challengePathNum;
    /// <summary>
    /// Splash damage and lightning skip an enemy whose value here equals the tower's towerType;
    /// frost, stun and gold lust splashes skip fixed values (3, 1 and 2). With 0 no shield object
    /// is taken.
    /// </summary>
    public int shieldType;    //Types are 1 for melee counter, 2 for range counter, 3 for mage counter.

    [Header("Spawn Stuff")]
    public float waitToMoveTimer;     //Time to wait before entering game area. The aim of this is to give a slight delay so the player can register dying with decent spacing.
    /// <summary>
    /// Set true once the spawn delay ends; every splash and area spell loop ignores enemies where
    /// it is still false.
    /// </summary>
    public bool isInGameArea;         //Bool for if I've entered the game area.
    /// <summary>
    /// Damage texts, the focus arrow and the spell-immune text are all parented here, so it has to
    /// be set before any of them run.
    /// </summary>
    public Transform uiFollower;      //One thing all enemies have is a UI follower where this is. Could possible have something for melee vs range/mage at some point, but that's just UI placement and no real gameplay aspect to it.


    /// <summary>
    /// The speed after all spawn scaling in Start. Slows never change it; calcUseMoveSpeed layers
    /// them on top.
    /// </summary>
    private float baseMoveSpeed;
    /// <summary>
    /// The speed Update actually walks at, in units per second before the game-speed multiplier.
    /// </summary>
    private float useMoveSpeed;

    [Header("Components Stuff")]
    public EnemyShield shieldObject;
    /// <summary>
    /// Cached in Start; Update, the death path and makeGoIdle play states named Idle, Run and Die
    /// on it.
    /// </summary>
    private Animator animator;
    /// <summary>
    /// Start resets it to 1, meaning no mark. applyGoldLust only ever raises it, and the value is
    /// copied onto the coin or chest drop on death.
    /// </summary>
    public int goldLustMark;     //Types are 2 for gold lust and 3 for max gold lust.


    //VVVVVVVVVVVVVVVV  SPELL STUFF  VVVVVVVVVVVVVVVV
    /*
     * There's a couple different effects here to mess with.
     * 1. Frost - Reduces speed by some amount for some amount of seconds.
     * 2. Bleed - Reduces speed by some amount for some amount of seconds. Deals damage at set intervals.
     * 3. Stun - Completely stuns the enemy.
     * 4. Lightning - Deals damage and slows the enemy. Also targeted enemies can possibly stun nearby enemies.
     * 5. Confused - Causes enemies to walk backwards for some amount of seconds.
    */

    public bool isFrosted;
    /// <summary>
    /// The fraction taken off speed, so .3 leaves 70 percent. It only rises and is not cleared when
    /// the frost ends, but calcUseMoveSpeed ignores it while isFrosted is false.
    /// </summary>
    private float frostedSlowAmt;
    /// <summary>
    /// Seconds left, counted down in Update with game-speed-scaled time.
    /// </summary>
    private float frostedTimer;

    public bool isBleeding;
    /// <summary>
    /// Damage per tick. Like the bleed slow, it keeps the largest value applied so far.
    /// </summary>
    private double bleedingDmgAmt;
    /// <summary>
    /// Counts up, not down, and carries over from one bleed to the next because applyBleed never
    /// resets it.
    /// </summary>
    private float bleedingDmgTimer;    //Timer for bleed dealing damage at intervals. A damage tick every 1 second. Set at 1 cause that seems nice.
    /// <summary>
    /// The tower credited for each bleed tick, so a kill by bleed counts for the last tower that
    /// applied one.
    /// </summary>
    private Tower bleedingDmgTower;
    private float bleedingSlowAmt;
    /// <summary>
    /// Seconds left on the bleed. Each new bleed replaces this value rather than keeping the longer
    /// one.
    /// </summary>
    private float bleedingTimer;

    public bool isStunned;
    /// <summary>
    /// Seconds left. A new stun only raises it, so the longer stun wins.
    /// </summary>
    private float stunnedTimer;

    public bool isLightninged;
    /// <summary>
    /// Written by other enemies' applyLightning as well as this one's. It holds the strongest slow
    /// applied so far, and lightningedTimer holds the longest time.
    /// </summary>
    private float lightningedSlowAmt;
    private float lightningedTimer;

    public bool isConfused;
    /// <summary>
    /// Seconds of walking backwards left; Update adds one back to onPathNum when this runs out.
    /// </summary>
    private float confusedTimer;

    //A freeze mechanic only for minibosses.
    public bool isFrozen;
    /// <summary>
    /// Seconds left from applyFreeze. While isFrozen is true, Update holds the enemy still exactly
    /// as it does for a stun.
    /// </summary>
    private float frozenTimer;
    //^^^^^^^^^^^^^^^^  SPELL STUFF  ^^^^^^^^^^^^^^^^


    //VVVVVVVVVVVVVVVVVVVVV  ARMOR STUFF  VVVVVVVVVVVVVVVVVVVVV
    /* Armor Types 
     * 0 - No Armor
     * 1 - Iron Armor - 3 Hp
     * 2 - Steel Armor - 5 Hp
     * 
     * Steel will be available starting on wave 2500. 10% chance to spawn. 25% chance to spawn iron, for 35% chance to spawn any armor.
     * Iron will be available starting on wave 600. 15% chance to spawn.
    */

    public int armorType;
    /// <summary>
    /// Each hit that lands while this is above zero removes one point and leaves currHp untouched.
    /// Iron armour (3) therefore absorbs the first three hits and steel (5) the first five, however
    /// large they are.
    /// </summary>
    public int armorHp;
    //A system to damage the armor before taking damage.
    //^^^^^^^^^^^^^^^^^^^  ARMOR STUFF  ^^^^^^^^^^^^^^^^^^^


    //VVVVVVVVVVVVVVVVVVVVV  SKILL STUFF  VVVVVVVVVVVVVVVVVVVVV
    /* Skills
     * 1 - Phoenix (Phoenix icon) - Cause I can't think of any better melee counter skills. Comes back to life at 50% hp from waves 600-2500. Comes back to life at full hp past wave 2500.
     * 2 - Evade (Wing icon) - Cause I can't think of any better taking damage skills. Can block a tick from any damage. Does this block appear in damage numbers?? Has a 20% chance from waves 600-2499 and a 33% chance at waves 2500-3000.
     * 3 - Speedy (Fast forward icon) - Decided to make this one available at wave 600 instead of 2500 cause this type of enemy is everywhere in the endgame. +25% speed at 2500 and +15% speed at 600.
     * 4 - Spell Immune (Hourglass icon idk) - Cause I can't think of any better Mage-Counter skills. Immune to all spells.
     * 5 - Teleport (Teleport icon) - Blinks forward along the path, first after 2-10 seconds, then every 12-20 seconds. Only past wave 2500.
     * 
     * Skills will be available past wave 600 with a 25% chance, and past wave 2500 with a 33% chance. The skill chance is rolled separately from the armor roll.
     * Then the Skill number is rolled, and Skill 3 can just change movement speed on its own.
     * 
    */

    public int skillNum;
    /// <summary>
    /// Limits the skill 1 revival to once. It is set as soon as the revival runs, so the next death
    /// is final.
    /// </summary>
    public bool skillHasHealedYet;
    /// <summary>
    /// Seconds until the next blink. Start rolls it between 2 and 10, and it is rerolled between 12
    /// and 20 after each attempt.
    /// </summary>
    private float skillTeleportTimer;     //The skill/timer for a teleport skill enemy.
    //^^^^^^^^^^^^^^^^^^^  SKILL STUFF  ^^^^^^^^^^^^^^^^^^^


    [Header("Walking Stuff")]
    public int onPathNum = 1;   //Usually starting at 1 to make sure the enemy doesn't run backwards. 


    // Start is called before the first frame update
    void Start()
    {
        //Parenting.
        transform.SetParent(EnemyManager.Instance.enemiesParent);

        //Getting components.
        animator = transform.GetComponent<Animator>();

        //Setting base stats.
        if(!isChallenge)
        {
            // Speed grows with the wave's last digit. Digit 1 gives 2.25 and each higher digit
            // adds .05, up to 2.7 for digit 0, so wave 37 starts at 2.55 and wave 40 at 2.7.
            baseMoveSpeed = 2.25f;
            // Only the last digit counts, so waves 7, 17 and 2507 all share the same base before
            // the later multipliers.
            int lastNum = GameManager.Instance.onWaveNum % 10;
            if (lastNum == 1)
            {
                baseMoveSpeed = 2.25f;
            }
            else if(lastNum == 2)
            {
                baseMoveSpeed = 2.3f;
            }
            else if(lastNum == 3)
            {
                baseMoveSpeed = 2.35f;
            }
            else if (lastNum == 4)
            {
                baseMoveSpeed = 2.4f;
            }
            else if (lastNum == 5)
            {
                baseMoveSpeed = 2.45f;
            }
            else if (lastNum == 6)
            {
                baseMoveSpeed = 2.5f;
            }
            else if (lastNum == 7)
            {
                baseMoveSpeed = 2.55f;
            }
            else if (lastNum == 8)
            {
                baseMoveSpeed = 2.6f;
            }
            else if (lastNum == 9)
            {
                baseMoveSpeed = 2.65f;
            }
            else if (lastNum == 0)
            {
                baseMoveSpeed = 2.7f;
            }
            // Regular enemies start from the shared baseEnemyHp, and every later step in Start
            // multiplies this value.
            currHp = GameManager.Instance.baseEnemyHp;
            //Changes to mini-boss, boss, or other stats if applicable.
            if(isMiniBoss)
            {
                // Past wave 10 a mini boss gets 8 times the base hp, and up to wave 10 four times.
                // Bosses get 15 and 8 times by the same split. Both walk at a flat 2.25, whatever
                // the wave digit.
                if(GameManager.Instance.onWaveNum > 10)
                {
                    currHp *= 8;
                }
                else
                {
                    currHp *= 4;
                }
                baseMoveSpeed = 2.25f;
            }
            else if(isBoss)
            {
                if(GameManager.Instance.onWaveNum > 10)
                {
                    currHp *= 15;
                }
                else
                {
                    currHp *= 8;
                }
                baseMoveSpeed = 2.25f;
            }
            else if (isEpicBoss)
            {
                //Epic boss hp is set elsewhere.
                baseMoveSpeed = 1.75f;
            }
            else if(isChestMimic)
            {
                // The chest mimic is weaker on wave 3 (3 times hp, 3.5 speed) than on any other
                // wave (4 times hp, 4 speed).
                if(GameManager.Instance.onWaveNum == 3)
                {
                    currHp *= 3;
                    baseMoveSpeed = 3.5f;
                }
                else
                {
                    currHp *= 4;
                    baseMoveSpeed = 4f;
                }
            }
            else if(isOrcHorde)
            {
                // Orc horde members trade hp for speed: 70 percent of the base hp and a base speed
                // of 3.25.
                currHp *= .7f;
                baseMoveSpeed = 3.25f;
            }

            //Less hp and less movespeed on waves 1-10 before the first prestige.
            if(GameManager.Instance.statPrestiges < 1)
            {
                // Applies only before the first prestige. Waves under 10 get 70 percent hp and 90
                // percent speed, wave 10 gets 50 and 75 percent, and later waves are unchanged. A
                // wave-10 boss therefore ends at 8 * .5 = 4 times hp and 2.25 * .75 = 1.69 speed.
                if(GameManager.Instance.onWaveNum < 10)
                {
                    currHp *= .7f;
                    baseMoveSpeed *= .9f;
                }
                else if (GameManager.Instance.onWaveNum == 10)
                {
                    currHp *= .5f;
                    baseMoveSpeed *= .75f;
                }
            }
        }
        else
        {
            // Challenge enemies skip the wave and role scaling. They all take the same hp and a
            // speed of 3, before the type and speedy-wave multipliers.
            currHp = EnemyManager.Instance.challengeEnemyHp;
            baseMoveSpeed = 3;
        }

        //Zoomer and tank stuff
        if(enemyType == 1)   //Zoomer
        {
            baseMoveSpeed *= .75f;
            currHp *= 1.25f;
        }
        else if(enemyType == 2)  //Tank
        {
            baseMoveSpeed *= 1.25f;
            currHp *= .75f;
        }
        else if(enemyType == 3)  //Standard
        {
            baseMoveSpeed *= 1f;
            currHp *= 1f;
        }

        //Speedy waves setting.
        if(GameManager.Instance.settingsSpeedyWaves)
        {
            // Multiplies every enemy's base speed by 1.75, bosses and challenge enemies included,
            // because it sits outside the challenge branch.
            baseMoveSpeed *= 1.75f;
        }

        //Roll for armor and enemy skills.
        if(!isChallenge && !isEpicBoss && !isOrcHorde)
        {
            // Armour and skills are only rolled after wave 600, and never for challenge, epic boss
            // or orc horde enemies. Past 2500, an armour roll under 10 gives steel and 10 to 34
            // gives iron, so 35 percent are armoured; a skill roll under 33 picks a skill.
            if(GameManager.Instance.onWaveNum > 2500)
            {
                baseMoveSpeed *= 1.1f;  //Enemies are a little faster in the endgame.
                //Armor roll.
                int armorRoll = Random.Range(0, 100);
                if(armorRoll < 10)
                {
                    //Steel armor.
                    armorType = 2;
                    armorHp = 5;
                }
                else if(armorRoll < 35)
                {
                    armorType = 1;
                    armorHp = 3;
                }

                //Skill Roll.
                int skillRoll = Random.Range(0, 100);
                // The integer Random.Range excludes its top value, so (1, 6) picks 1 to 5 here and
                // (1, 5) below picks 1 to 4, which leaves teleport out up to wave 2500.
                if(skillRoll < 33)
                {
                    // Example for a tank on wave 3000 without speedy waves: digit 0 gives 2.7, the
                    // tank makes it 3.375, the endgame bonus 3.7125, and the speedy skill 4.64.
                    skillNum = Random.Range(1, 6);
                    if (skillNum == 1)
                    {
                        //Phoenix
                    }
                    else if (skillNum == 2)
                    {
                        //Evade
                    }
                    else if (skillNum == 3)
                    {
                        //Faster
                        baseMoveSpeed *= 1.25f;
                    }
                    else if(skillNum == 4)
                    {
                        //Spell Immune
                    }
                    else if(skillNum == 5)
                    {
                        //Teleportation
                        skillTeleportTimer = Random.Range(2f, 10f);
                    }
                }
            }
            else if(GameManager.Instance.onWaveNum > 600)
            {
                baseMoveSpeed *= 1.05f; //Enemies are a little faster .
                //Armor roll.
                int armorRoll = Random.Range(0, 100);
                // From wave 601 to 2500 only iron armour can appear, at 15 percent, and the skill
                // chance is 25 percent.
                if (armorRoll < 15)
                {
                    armorType = 1;
                    armorHp = 3;
                }

                //Skill Roll.
                int skillRoll = Random.Range(0, 100);
                if (skillRoll < 25)
                {
                    // Only skills 1 to 4 are possible here, and skill 3 adds 15 percent speed
                    // instead of 25.
                    skillNum = Random.Range(1, 5);
                    if (skillNum == 1)
                    {
                        //Phoenix
                    }
                    else if (skillNum == 2)
                    {
                        //Evade
                    }
                    else if (skillNum == 3)
                    {
                        //Faster
                        baseMoveSpeed *= 1.15f;
                    }
                    else if (skillNum == 4)
                    {
                        //Spell Immune
                    }
                }
            }
        }


        //Setting movespeed.
        useMoveSpeed = baseMoveSpeed;

        //Multipliers.
        currHp *= 1 - (GameManager.Instance.auraLvl2 * .02f);
        // Each level of auraLvl2 and of artLvl5 removes 2 percent of hp, and the two multiply.
        // Levels 5 and 10 turn 1000 hp into 1000 * .9 * .8 = 720.
        currHp *= 1 - (GameManager.Instance.artLvl5 * .02f);
        // Rounded before maxHp copies it, so maxHp holds the same whole number that currHp starts
        // with.
        currHp = System.Math.Round(currHp, 0);

        maxHp = currHp;
        if(isEpicBoss)
        {
            // Epic boss hp is kept in GameManager.epicBossHp, so damage carries over to the boss's
            // next spawn while maxHp stays the full value. The aura and artifact reductions above
            // do not apply to it.
            currHp = GameManager.Instance.epicBossHp;
            maxHp = GameManager.Instance.calcEpicBossMaxHp();
        }


        //Grabbing Hp bar.
        if (!isBoss && !isMiniBoss && !isChestMimic && !isEpicBoss && !isOrcHorde)
        {
            // Ordinary enemies take the first inactive bar in enemyHpBarPool; if every bar is in
            // use, the enemy simply gets none. Every pool lookup in this class uses the same
            // first-inactive scan.
            EnemyHpBar thisHpBar = null;
            for (int i = 0; i < UIManager.Instance.enemyHpBarPool.Count; i++)
            {
                if (!UIManager.Instance.enemyHpBarPool[i].gameObject.activeSelf)
                {
                    thisHpBar = UIManager.Instance.enemyHpBarPool[i];
                    break;
                }
            }
            if (thisHpBar != null)
            {
                thisHpBar.thisEnemy = this;
                thisHpBar.gameObject.SetActive(true);
            }
        }
        else if(isOrcHorde)
        {
            // Orc horde members draw from their own bar pool, so their bars do not compete with
            // those of ordinary enemies.
            EnemyHpBar thisHpBar = null;
            for (int i = 0; i < UIManager.Instance.orcHordeHpBarPool.Count; i++)
            {
                if (!UIManager.Instance.orcHordeHpBarPool[i].gameObject.activeSelf)
                {
                    thisHpBar = UIManager.Instance.orcHordeHpBarPool[i];
                    break;
                }
            }
            if (thisHpBar != null)
            {
                thisHpBar.thisEnemy = this;
                thisHpBar.gameObject.SetActive(true);
            }
        }
        else if(isEpicBoss)
        {
            // Epic bosses have one fixed bar, and bosses, mini bosses and chest mimics share
            // enemyHpBarBoss. A later boss-type spawn repoints the shared bar's thisEnemy to
            // itself.
            EnemyHpBar thisHpBar = UIManager.Instance.enemyHpBarEpicBoss;
            thisHpBar.thisEnemy = this;
            thisHpBar.gameObject.SetActive(true);
        }
        else
        {
            EnemyHpBar thisHpBar = UIManager.Instance.enemyHpBarBoss; 
            thisHpBar.thisEnemy = this;
            thisHpBar.gameObject.SetActive(true);
        }

        //Grabbing Shield.
        if (shieldType == 1)
        {
            // The shield comes from the pool that matches shieldType and is linked back through
            // targetEnemy. If the pool is exhausted, shieldObject keeps its inspector value.
            EnemyShield thisShield = null;
            for (int i = 0; i < UIManager.Instance.enemyMeleeShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyMeleeShieldPool[i].gameObject.activeSelf)
                {
                    thisShield = UIManager.Instance.enemyMeleeShieldPool[i];
                    break;
                }
            }
            if (thisShield != null)
            {
                thisShield.targetEnemy = this;
                thisShield.gameObject.SetActive(true);
                shieldObject = thisShield;
            }
        }
        else if (shieldType == 2)
        {
            EnemyShield thisShield = null;
            for (int i = 0; i < UIManager.Instance.enemyRangeShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyRangeShieldPool[i].gameObject.activeSelf)
                {
                    thisShield = UIManager.Instance.enemyRangeShieldPool[i];
                    break;
                }
            }
            if (thisShield != null)
            {
                thisShield.targetEnemy = this;
                thisShield.gameObject.SetActive(true);
                shieldObject = thisShield;
            }
        }
        else if (shieldType == 3)
        {
            EnemyShield thisShield = null;
            for (int i = 0; i < UIManager.Instance.enemyMageShieldPool.Count; i++)
            {
                if (!UIManager.Instance.enemyMageShieldPool[i].gameObject.activeSelf)
                {
                    thisShield = UIManager.Instance.enemyMageShieldPool[i];
                    break;
                }
            }
            if (thisShield != null)
            {
                thisShield.targetEnemy = this;
                thisShield.gameObject.SetActive(true);
                shieldObject = thisShield;
            }
        }

        //Grabbing UI Follower. Which is used for hp/shield, and damage numbers mostly.
        EnemyUiFollower followerObj = null;
        // The follower is taken last. Until it is set, uiFollower keeps its inspector value, and
        // the damage text, focus arrow and spell-immune text all parent to it.
        for (int i = 0; i < UIManager.Instance.enemyUiFollowerPool.Count; i++)
        {
            if (!UIManager.Instance.enemyUiFollowerPool[i].gameObject.activeSelf)
            {
                followerObj = UIManager.Instance.enemyUiFollowerPool[i];
                break;
            }
        }
        if (followerObj != null)
        {
            followerObj.thisEnemy = this;
            followerObj.gameObject.SetActive(true);
            uiFollower = followerObj.gameObject.transform;
        }

        // Set last so it overrides any inspector value; applyGoldLust treats 1 or less as
        // unmarked.
        goldLustMark = 1;
    }

    /// <summary>
    /// Unity calls this when a mouse press and its release both land on this enemy's collider. The
    /// extra physics raycast needs some collider under the cursor, and the UI check keeps taps on
    /// panels from changing tower focus.
    /// </summary>
    void OnMouseUpAsButton()   //The 3d collider version baby. 
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (!IsPointerOverUIObject())
            {
                // Setting focusEnemy and parenting the arrow to this enemy's follower makes the
                // arrow move with it. When the focused enemy dies, the death path calls
                // initEnemyFocusArrow.
                TowerManager.Instance.focusEnemy = this;
                UIManager.Instance.enemyFocusArrow.transform.SetParent(uiFollower);
                if (!isBoss && !isMiniBoss && !isEpicBoss)
                {
                    // Bosses, mini bosses and epic bosses get the arrow 10 units higher. Chest
                    // mimics and orcs use the normal offset.
                    UIManager.Instance.enemyFocusArrow.transform.localPosition = new Vector3(0, 45, 0);
                }
                else
                {
                    UIManager.Instance.enemyFocusArrow.transform.localPosition = new Vector3(0, 55, 0);
                }
                UIManager.Instance.enemyFocusArrow.SetActive(true);
            }
        }
    }

    private bool IsPointerOverUIObject()    //This checks if you tap a UI element over the game. An important check that means that you can't tap game objects through UI elements. Neat!
    {
        //This function checks that the mouse is not over a UI element.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // Any result from the EventSystem raycast counts as being over UI, whatever element it
        // hit.
        return results.Count > 0;
    }

    /// <summary>
    /// Slows multiply rather than add, and only the effects currently active count, because the
    /// stored amounts outlive their effects. With base 2.5 and frost .5, bleed .25 and lightning
    /// .5, the result is 2.5 * .5 * .75 * .5 = .47.
    /// </summary>
    private float calcUseMoveSpeed()
    {
        float ret = baseMoveSpeed;
        if (isFrosted)
        {
            ret *= (1 - frostedSlowAmt);
        }
        if(isBleeding)
        {
            ret *= (1 - bleedingSlowAmt);
        }
        if (isLightninged)
        {
            ret *= (1 - lightningedSlowAmt);
        }

        //The final way to make sure the enemy doesn't stop moving.
        if (ret < .33f)
        {
            // Example: an epic boss at 1.75 with frost .6 and lightning .5 drops to .35, and a .2
            // bleed would bring it to .28, so it is raised to .33. Stuns and freezes stop movement
            // separately in Update.
            ret = .33f;
        }

        return ret;
    }

    /// <summary>
    /// Applies a tower's spell to this enemy, chosen by towerType and then towerID. Damage spells
    /// scale getDmg(false) by a multiplier, and area spells spread from this enemy's position. IDs
    /// with no effect branch here only play a sound, and every call ends with the instant-cooldown
    /// roll.
    /// </summary>
    public void useSpell(Tower _fromTower)      //Effects Here
    {
        int spellType = _fromTower.subClass.towerType;
        int spellID = _fromTower.subClass.towerID;
        // Damage is read once, up front, and each branch scales that same base value.
        double spellDmg = _fromTower.getDmg(false);

        if(spellType == 1)  //Melee spells.
        {
            if(spellID == 111)  //Stone Fist
            {
                spellDmg *= 2;
                // Direct spell hits pass _initAttack and _fromSkill as true. They therefore show
                // cyan numbers and are blocked by skill 4, and melee splash only follows for the
                // tower IDs listed in takeDamage.
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Power Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            else if(spellID == 112)  //Fire Explosion
            {
                // Every living, in-area enemy within 4 units of this one, this enemy included,
                // takes the full spellDmg once, unless its shield matches the tower type.
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Fire Exploision effect.
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            else if(spellID == 121)  //Lolipop
            {
                //nothing here.
            }
            else if(spellID == 122)  //Seeing Stars
            {
                // Single-target stuns grow with the spell: 1, 1.5 and 2 seconds for 122, 131 and
                // 152. Spell 182 instead stuns everything within 2.5 units for 2.5 seconds.
                applyStun(1);

                //Seeing Stars effect.
                SoundManager.Instance.playSeeingStars();
            }
            else if (spellID == 131)  //Elephant Stomp Punch
            {
                applyStun(1.5f);

                //Seeing Stars effect.
                SoundManager.Instance.playSeeingStars();
            }
            else if (spellID == 132)  //Happy
            {
                //nothing here.
            }
            else if (spellID == 141)  //Greater Fire Explosion
            {
                // The fire explosion variants differ only in their multiplier: 1.5 here, 2 for 162
                // and 2.5 for 172, all over the same 4-unit radius.
                spellDmg *= 1.5;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Fire Exploision effect.
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            else if (spellID == 142)  //Leaf
            {
                //nothing here.
            }
            else if (spellID == 151)  //Stronger Stone Fist
            {
                // The stone fist line scales damage by 2, 3 and 4 for 111, 151 and 161, always on
                // this single target.
                spellDmg *= 3;
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Power Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            else if (spellID == 152)  //Star Punch
            {
                applyStun(2);

                //Seeing Stars effect.
                SoundManager.Instance.playSeeingStars();
            }
            else if (spellID == 161)  //Power Shot
            {
                spellDmg *= 4;
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Power Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPowerShot);
                SoundManager.Instance.playPowerShot();
            }
            else if (spellID == 162)  //Greater Fire Explosion
            {
                spellDmg *= 2;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Fire Exploision effect.
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            else if (spellID == 171)  //I did nothin' wrong!
            {
                //Nothing here.
            }
            else if (spellID == 172)  //Summon Dynamite
            {
                spellDmg *= 2.5;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Fire Exploision effect.
                spawnSkillParticles(UIManager.Instance.particlesFireExplosion);
                SoundManager.Instance.playFireExplosion();
            }
            else if (spellID == 181)  //Man...?
            {
                //Nothing here.
            }
            else if (spellID == 182)  //Lightning Storms
            {
                // The stun splash skips enemies with shieldType 1, the same rule the tower-type
                // comparison gives melee damage.
                applyStunSplash(2.5f, 2.5f);

                //Seeing Stars effect.
                SoundManager.Instance.playSeeingStars();
            }
        }
        else if(spellType == 2)  //Range spells.
        {
            if (spellID == 211)  //Gold Lust
            {
                // The gold lust level rises with the spell: 2 for 211, 3 for 231, 4 for 251 and 5
                // for the area version 282. A weaker mark never lowers a stronger one.
                applyGoldLust(2);

                //Gold Lust sound effect.
                SoundManager.Instance.playGoldLust();
            }
            else if (spellID == 212)  //Explosive Shot
            {
                spellDmg *= 1;
                // A multiplier of 1 keeps the base damage. The explosive line scales by 1, 1.5, 2
                // and 2.5 for 212, 241, 262 and 272.
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Explosive Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            else if (spellID == 221)  //Pierce Shot
            {
                // The pierce line scales by 2, 3 and 4 for 221, 232 and 261, on this single target
                // with the pierce particles.
                spellDmg *= 2;
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Pierce Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            else if (spellID == 222)  //Bounce Shot
            {
                //Bounce Shot...
                SoundManager.Instance.playBounceShot();
            }
            else if (spellID == 231)  //Greater Explosive Shot
            {
                applyGoldLust(3);

                //Gold Lust sound effect.
                SoundManager.Instance.playGoldLust();
            }
            else if (spellID == 232)  //Quicker Pierce Shot
            {
                spellDmg *= 3;
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Pierce Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            else if (spellID == 241)  //Explosive Cloud
            {
                spellDmg *= 1.5;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Explosive Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            else if (spellID == 242)  //Rapid Fire
            {
                //Bounce shot... again.
                SoundManager.Instance.playBounceShot();
            }
            else if (spellID == 251)  //Gold Rush
            {
                applyGoldLust(4);

                //Gold Lust sound effect.
                SoundManager.Instance.playGoldLust();
            }
            else if (spellID == 252)  //Aimed Shot
            {
                //Bounce shot!
                SoundManager.Instance.playBounceShot();
            }
            else if (spellID == 261)  //Pierce MAX
            {
                spellDmg *= 4;
                takeDamage(spellDmg, false, _fromTower, true, true);

                //Pierce Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesPierceShot);
                SoundManager.Instance.playPierceShot();
            }
            else if (spellID == 262)  //Explosive MAX
            {
                spellDmg *= 2;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Explosive Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            else if (spellID == 271)  //??????
            {
                //Yep its a bounce shot.
                SoundManager.Instance.playBounceShot();
            }
            else if (spellID == 272)  //Cluster Mine
            {
                spellDmg *= 2.5;
                dealSkillSplashDmg(4f, spellDmg, _fromTower);

                //Explosive Shot effect.
                spawnSkillParticles(UIManager.Instance.particlesExplosiveShot);
                SoundManager.Instance.playExplosiveShot();
            }
            else if (spellID == 281)  //Yes!
            {
                // Range IDs 222, 242, 252, 271 and 281 only play the bounce sound in this method
                // and change nothing on the enemy.
                SoundManager.Instance.playBounceShot();
            }
            else if (spellID == 282)  //Gold Storms
            {
                // Radius 2.5 around this enemy; enemies with shieldType 2 are skipped.
                applyGoldLustSplash(5, 2.5f);

                //Gold Lust sound effect.
                SoundManager.Instance.playGoldLust();
            }
        }
        else if(spellType == 3)  //Mage spells.
        {
            // Only the mage branch recalculates this enemy's speed at its end. applyBleed needs
            // this, since it stores a slow without recalculating. Other enemies hit by area slows
            // get their speed recalculated inside applyFrost and applyLightning.
            if (spellID == 311)  //Frost
            {
                // Frost amounts and times: .3 for 3 s (311), .4 for 3.5 s (322), .5 for 4 s (361),
                // and .6 for 5 s within 3 units (382).
                applyFrost(.3f, 3);

                //Frost effect.
                SoundManager.Instance.playFrost();
            }
            else if (spellID == 312)  //Bleed
            {
                // The bleed deals its damage once per second for its length. Spell 312 at a base
                // of 1000 does 400 per tick for 4 seconds, about 1600 in all, plus a 10 percent
                // slow.
                spellDmg *= .4f;
                applyBleed(.10f, spellDmg, _fromTower, 4);

                //Bleeding effect.
                SoundManager.Instance.playBleed();
            }
            else if (spellID == 321)  //Confusion
            {
                // Confusion lasts 2, 3 and 4 seconds for 321, 341 and 362.
                applyConfuse(2);

                //Confusion effect.
                SoundManager.Instance.playConfusion();
            }
            else if (spellID == 322)  //Brisk Ice
            {
                applyFrost(.4f, 3.5f);

                //Frost effect.
                SoundManager.Instance.playFrost();
            }
            else if (spellID == 331)  //Minor Lightning
            {
                spellDmg *= .8f;
                // Lightning always uses a 4-unit radius around this enemy. The last two arguments
                // are the slow's duration and fraction, here 2 s and 15 percent.
                applyLightning(4, spellDmg, _fromTower, 2, .15f);

                //Lightning effect.
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            else if (spellID == 332)  //Deep Wound
            {
                spellDmg *= .55f;
                // Bleed tiers: 312 is .4 times damage, 10 percent slow, 4 s; 332 is .55, 15
                // percent, 5 s; 351 is .75, 20 percent, 6 s; 371 is 1, 25 percent, 7 s.
                applyBleed(.15f, spellDmg, _fromTower, 5);

                //Bleeding effect.
                SoundManager.Instance.playBleed();
            }
            else if (spellID == 341)  //Confusion Attack
            {
                applyConfuse(3);

                //Confusion effect.
                SoundManager.Instance.playConfusion();
            }
            else if (spellID == 342)  //Lesser Lightning Storm
            {
                spellDmg *= 1.2f;
                applyLightning(4, spellDmg, _fromTower, 2.5f, .25f);

                //Lightning effect.
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            else if (spellID == 351)  //Moon Bleed
            {
                spellDmg *= .75;
                applyBleed(.20f, spellDmg, _fromTower, 6f);

                //Bleeding effect.
                SoundManager.Instance.playBleed();
            }
            else if (spellID == 352)  //Shock Storm
            {
                spellDmg *= 1.6f;
                // Lightning tiers: .8 times damage with 2 s at 15 percent, then 1.2 with 2.5 s at
                // 25, 1.6 with 3 s at 35, 2 with 3.5 s at 45, and 2.5 with 4 s at 50.
                applyLightning(4, spellDmg, _fromTower, 3, .35f);

                //Lightning effect.
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            else if (spellID == 361)  //Slippery Slide
            {
                applyFrost(.5f, 4);

                //Frost effect.
                SoundManager.Instance.playFrost();
            }
            else if (spellID == 362)  //Goad and Berate
            {
                applyConfuse(4);
 
                //Confusion effect.
                SoundManager.Instance.playConfusion();
            }
            else if (spellID == 371)  //Mage Bleed
            {
                spellDmg *= 1;
                applyBleed(.25f, spellDmg, _fromTower, 7);

                //Bleeding effect.
                SoundManager.Instance.playBleed();
            }
            else if (spellID == 372)  //Lightning Storm
            {
                spellDmg *= 2;
                applyLightning(4, spellDmg, _fromTower, 3.5f, .45f);

                //Lightning effect.
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            else if (spellID == 381)  //SHOCKING
            {
                spellDmg *= 2.5;
                applyLightning(4, spellDmg, _fromTower, 4, .5f);

                //Lightning effect.
                spawnSkillParticles(UIManager.Instance.particlesLightning);
                SoundManager.Instance.playLightning();
            }
            else if (spellID == 382)  //Glacier
            {
                // The area frost takes its arguments as radius, slow, time, unlike applyFrost's
                // slow, time.
                applyFrostSplash(3, .6f, 5);

                //Frost effect.
                SoundManager.Instance.playFrost();
            }

            //Updating movespeed after slows.
            useMoveSpeed = calcUseMoveSpeed();
        }

        //Chance to instantly cooldown the spell.
        int useInstantCoolLvl = GameManager.Instance.artLvl10;
        // artLvl10 is a direct percent chance: at level 7, a roll of 0 to 99 must come in under 7.
        // The roll happens on every spell call, including ones fully blocked by immunity.
        if(useInstantCoolLvl > 0)
        {
            int instantCoolChance = Random.Range(0, 100);
            if(instantCoolChance < useInstantCoolLvl)
            {
                _fromTower.spellCooldownTimer = 2;
            }
        }
    }

    /// <summary>
    /// Applies one hit. _isCrit picks the crit sound, particles and yellow text; _fromTower feeds
    /// stats and splash; _initAttack allows melee splash; _fromSkill marks spell damage for skill 4
    /// immunity, cyan text and spell-kill missions. Steps run in this order: evade, immunity,
    /// sound, damage or armour, splash, particles, text, armour loss, death.
    /// </summary>
    public void takeDamage(double _dmg, bool _isCrit, Tower _fromTower, bool _initAttack, bool _fromSkill)
    {
        // Stops a second hit on an enemy already at zero, for example splash landing in the same
        // frame, from running the death path twice.
        if(currHp > 0)  //A safety catch.
        {
            //Skills.
            if(skillNum == 2)
            {
                // Evade chance is 20 percent up to wave 2500 and 33 percent beyond. An evaded hit
                // returns before anything else, so armour is not worn down and no sound or splash
                // follows.
                int chance = 20;
                if(GameManager.Instance.onWaveNum > 2500)
                {
                    chance = 33;
                }

                int evasionRoll = Random.Range(0, 100);
                if(evasionRoll < chance)
                {// Attack evaded.
                    Text thisText = null;
                    for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
                    {
                        if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)
                        {
                            thisText = UIManager.Instance.dmgTextPool[i];
                            break;
                        }
                    }
                    if (thisText != null)
                    {
                        thisText.transform.position = new Vector3(0, 0, 0);
                        thisText.fontSize = 18;
                        thisText.color = UIManager.colorPuke;
                        thisText.text = "evaded";
                        thisText.transform.SetParent(uiFollower, false);
                        thisText.gameObject.SetActive(true);
                    }
                    return;
                }
            }
            // Immunity only blocks hits marked _fromSkill, so regular attacks still land on skill
            // 4 enemies. Bleed ticks are also marked as skill damage.
            if(skillNum == 4 && _fromSkill)
            {//Skill 4 is immune to spells.
                showSpellImmuneText(this);
                return;
            }




            //Normal Damage.
            if (_isCrit && armorHp <= 0)       //Crit Sounds here.
            {
                // Armoured crits play the normal hit sound and do not count toward statCritHits.
                SoundManager.Instance.playCrit();

                //Critical hits stat.
                GameManager.Instance.statCritHits++;
                GameManager.Instance.checkMissionCompletion();
            }
            else        //I can't tell if playing the Sound on top of eachother is getting to loud, so I put it in a if else statement so it really only matters for attacks. Which is a lot. Haha.
            {
                SoundManager.Instance.playHit();
            }

            // Left at 0 when no tower is given, which matches none of the tower-type mission
            // checks in the death path.
            int fromTowerType = 0;    //Stats
            int fromTowerID = 0;    //Stats
            if (_fromTower != null)    //Stats. Stopped having it ever be null. So where's the catch? Eh no point to figure that out really, since its working. Haha.
            {
                fromTowerType = _fromTower.subClass.towerType;
                fromTowerID = _fromTower.subClass.towerID;
            }

            // While any armour is left, the hit leaves currHp alone. armorHp is only lowered
            // further down, after the text has shown -armor.
            if(armorHp == 0)
            {
                currHp -= _dmg;
            }

            //Deals Epic Boss Dmg Here.
            if (isEpicBoss)
            {
                // Written back after every hit, so the epic boss's damage stays in GameManager
                // after this object is gone.
                GameManager.Instance.epicBossHp = currHp;
            }

            //Damage Splash Calculation. Going to do map on hit attack and splash damage spells later in another function.
            if(_fromTower != null && _initAttack && fromTowerType == 1)
            {
                // Melee on-hit splash runs only for a tower's direct attack, and splash hits pass
                // _initAttack false, so splash never chains. A 1000 hit from 171 deals 500 to the
                // others within 2.75 units. It uses the full incoming damage even when armour
                // absorbed the hit.
                float splashRadius = 0f;
                double splashDmg = _dmg;
                if(fromTowerID == 121)    //Lolipop
                {
                    splashRadius = 2f;
                    splashDmg *= 0.25;
                    dealSplashDmg(splashRadius, splashDmg, _fromTower);
                }
                else if(fromTowerID == 132)    //Happy
                {
                    splashRadius = 2.25f;
                    splashDmg *= 0.33f;
                    dealSplashDmg(splashRadius, splashDmg, _fromTower);
                }
                else if (fromTowerID == 142)    //Leaf
                {
                    splashRadius = 2.5f;
                    splashDmg *= 0.4f;
                    dealSplashDmg(splashRadius, splashDmg, _fromTower);
                }
                else if (fromTowerID == 171)    //I did nothin' wrong!
                {
                    splashRadius = 2.75f;
                    splashDmg *= 0.5;
                    dealSplashDmg(splashRadius, splashDmg, _fromTower);
                }
                else if (fromTowerID == 181)    //Man...?
                {
                    splashRadius = 2.75f;
                    splashDmg *= 0.75;
                    dealSplashDmg(splashRadius, splashDmg, _fromTower);
                }
            }

            //Spawning Particles.
            ParticleSystem thisParticles = null;


            // Non-crits use blood particles, while crits use the pool for the tower's type, so a
            // crit hit needs a tower.
            if (!_isCrit)
            {
                for (int i = 0; i < UIManager.Instance.bloodPool.Count; i++)
                {
                    if (!UIManager.Instance.bloodPool[i].gameObject.activeSelf)
                    {
                        thisParticles = UIManager.Instance.bloodPool[i];
                        break;
                    }
                }
            }
            else
            {
                if(_fromTower.subClass.towerType == 1)
                {
                    for (int i = 0; i < UIManager.Instance.meleeCritPool.Count; i++)
                    {
                        if (!UIManager.Instance.meleeCritPool[i].gameObject.activeSelf)
                        {
                            thisParticles = UIManager.Instance.meleeCritPool[i];
                            break;
                        }
                    }
                }
                else if (_fromTower.subClass.towerType == 2)
                {
                    for (int i = 0; i < UIManager.Instance.rangeCritPool.Count; i++)
                    {
                        if (!UIManager.Instance.rangeCritPool[i].gameObject.activeSelf)
                        {
                            thisParticles = UIManager.Instance.rangeCritPool[i];
                            break;
                        }
                    }
                }
                else if (_fromTower.subClass.towerType == 3)
                {
                    for (int i = 0; i < UIManager.Instance.mageCritPool.Count; i++)
                    {
                        if (!UIManager.Instance.mageCritPool[i].gameObject.activeSelf)
                        {
                            thisParticles = UIManager.Instance.mageCritPool[i];
                            break;
                        }
                    }
                }
            }

            if(thisParticles != null)
            {
                thisParticles.transform.position = transform.position + new Vector3(0, .5f, 0);
                thisParticles.gameObject.SetActive(true);
                // Play restarts the pooled particle system each time it is reused.
                thisParticles.Play();
            }

            //Spawning text.
            Text dmgText = null;
            for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
            {
                if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)    //Checking if this has any logs of being inactive.
                {
                    dmgText = UIManager.Instance.dmgTextPool[i];
                    break;
                }
            }
            if (dmgText != null)
            {
                //Setting position.
                dmgText.transform.position = new Vector3(0, 0, 0);
                //Setting color and font size.
                if(armorHp == 0)
                {
                    //Critical hit check.
                    if (_isCrit)
                    {
                        // The priority is crit, then skill, then plain, so a critical spell hit
                        // still shows yellow at size 28.
                        dmgText.fontSize = 28;
                        dmgText.color = Color.yellow;
                    }
                    else if (_fromSkill)
                    {
                        dmgText.fontSize = 24;
                        dmgText.color = Color.cyan;
                    }
                    else
                    {
                        // The shown number is the damage rounded to a whole value by
                        // ToString("0"), then passed through convertNumberFormat.
                        dmgText.fontSize = 20;
                        dmgText.color = Color.white;
                    }

                    //Setting text (damage number).
                    dmgText.text = "-" + UIManager.Instance.convertNumberFormat(_dmg.ToString("0"));
                }
                else
                {
                    // Armoured hits show -armor instead of a number, sized and coloured like the
                    // evaded and immune texts.
                    dmgText.fontSize = 18;
                    dmgText.color = UIManager.colorPuke;
                    dmgText.text = "-armor";
                }
                //Setting position.
                dmgText.transform.SetParent(uiFollower, false);
                //Setting active.
                dmgText.gameObject.SetActive(true);
            }

            if(armorHp > 0)
            {
                // Lowered after the text, so the hit that takes the last point still shows -armor,
                // and the next hit is the first to cost hp.
                armorHp -= 1;
            }

            //Death Check.
            if (currHp <= 0)
            {
                // Clamped so overkill never leaves negative hp; the guard at the top of this
                // method and Update both test for zero.
                currHp = 0;

                //Skills.
                if(skillNum == 1 && !skillHasHealedYet)
                {
                    // Skill 1 revival: past wave 2500 the enemy returns to full hp, and from wave
                    // 601 to 2500 to half hp rounded, so a 1200 hp enemy comes back at 600. It
                    // then carries on walking as before.
                    if(GameManager.Instance.onWaveNum > 2500)
                    {
                        currHp = maxHp;
                    }
                    else if(GameManager.Instance.onWaveNum > 600)
                    {
                        currHp = maxHp * .5;
                        currHp = System.Math.Round(currHp, 0);
                    }

                    GameObject skillHealParticles = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillHealPool);
                    if (skillHealParticles != null)
                    {
                        skillHealParticles.transform.position = transform.position + new Vector3(0, .5f, 0);
                        skillHealParticles.SetActive(true);
                    }
                    skillHasHealedYet = true;
                }
                else
                {//Skill faild, death.
                    // The Die animation starts, and the enemy leaves listCurrEnemies at once,
                    // which keeps it out of splash loops, area loops and the wave count from this
                    // point on.
                    animator.Play("Die");
                    SoundManager.Instance.playDeath();
                    if (_fromTower != null)
                    {
                        // Only the tower passed to this call gets the kill, so bleed kills go to
                        // bleedingDmgTower and splash kills to the splashing tower.
                        _fromTower.statKills++;     //Adding to stats.
                    }

                    //Enemy Focus?
                    if(this == TowerManager.Instance.focusEnemy)
                    {
                        TowerManager.Instance.initEnemyFocusArrow();
                    }

                    //Removing from list.
                    EnemyManager.Instance.listCurrEnemies.Remove(this);

                    //Drop items!
                    if(isMiniBoss)
                    {
                        // Big drops are single shared objects, not pools. Each kill moves and
                        // reactivates the same chest and copies the gold lust mark and shield type
                        // onto it.
                        GoldDrop newGoldDrop = UIManager.Instance.chestDropSmall;
                        newGoldDrop.transform.position = transform.position;
                        newGoldDrop.isMiniBoss = true;
                        newGoldDrop.isBoss = false;
                        newGoldDrop.isChestMimic = false;
                        newGoldDrop.isEpicBoss = false;
                        newGoldDrop.isOrcHorde = false;
                        newGoldDrop.goldLustMark = goldLustMark;
                        newGoldDrop.shieldType = shieldType;

                        newGoldDrop.gameObject.SetActive(true);


                        //Skill Mini-Boss kill stats.
                        GameManager.Instance.statMiniBossesKilled++;
                        // Mission credit goes to the first of slots 4, 5 and 6 whose mission
                        // number is 2. Because of the else-if, at most one slot counts per kill;
                        // the other mission blocks follow the same rule.
                        if (GameManager.Instance.m4Num == 2)
                        {
                            GameManager.Instance.m4CurrVal += 1;
                        }
                        else if (GameManager.Instance.m5Num == 2)
                        {
                            GameManager.Instance.m5CurrVal += 1;
                        }
                        else if (GameManager.Instance.m6Num == 2)
                        {
                            GameManager.Instance.m6CurrVal += 1;
                        }
                    }
                    else if(isBoss)
                    {
                        GoldDrop newGoldDrop = UIManager.Instance.chestDropBig;
                        newGoldDrop.transform.position = transform.position;
                        newGoldDrop.isMiniBoss = false;
                        newGoldDrop.isBoss = true;
                        newGoldDrop.isChestMimic = false;
                        newGoldDrop.isEpicBoss = false;
                        newGoldDrop.isOrcHorde = false;
                        newGoldDrop.goldLustMark = goldLustMark;
                        newGoldDrop.shieldType = shieldType;

                        newGoldDrop.gameObject.SetActive(true);


                        //Skill Boss kill stats.
                        GameManager.Instance.statBossesKilled++;
                        // Boss kills use mission number 2 in slots 7 to 9.
                        if (GameManager.Instance.m7Num == 2)
                        {
                            GameManager.Instance.m7CurrVal += 1;
                        }
                        else if (GameManager.Instance.m8Num == 2)
                        {
                            GameManager.Instance.m8CurrVal += 1;
                        }
                        else if (GameManager.Instance.m9Num == 2)
                        {
                            GameManager.Instance.m9CurrVal += 1;
                        }
                    }
                    else if(isChestMimic)
                    {
                        GoldDrop newGoldDrop = UIManager.Instance.chestDropMedium;
                        newGoldDrop.transform.position = transform.position;
                        newGoldDrop.isMiniBoss = false;
                        newGoldDrop.isBoss = false;
                        newGoldDrop.isChestMimic = true;
                        newGoldDrop.isEpicBoss = false;
                        newGoldDrop.isOrcHorde = false;
                        newGoldDrop.goldLustMark = goldLustMark;
                        newGoldDrop.shieldType = shieldType;

                        newGoldDrop.gameObject.SetActive(true);


                        //Chest kill stats.
                        GameManager.Instance.statChestsKilled++;
                        // Chest mimic kills use mission number 5 in slots 1 to 3.
                        if (GameManager.Instance.m1Num == 5)
                        {
                            GameManager.Instance.m1CurrVal += 1;
                        }
                        else if (GameManager.Instance.m2Num == 5)
                        {
                            GameManager.Instance.m2CurrVal += 1;
                        }
                        else if (GameManager.Instance.m3Num == 5)
                        {
                            GameManager.Instance.m3CurrVal += 1;
                        }
                    }
                    else if(isEpicBoss)
                    {
                        GoldDrop newGoldDrop = UIManager.Instance.chestDropHuge;
                        newGoldDrop.transform.position = transform.position;
                        newGoldDrop.isMiniBoss = false;
                        newGoldDrop.isBoss = false;
                        newGoldDrop.isChestMimic = false;
                        newGoldDrop.isEpicBoss = true;
                        newGoldDrop.isOrcHorde = false;
                        newGoldDrop.goldLustMark = goldLustMark;
                        newGoldDrop.shieldType = shieldType;

                        newGoldDrop.gameObject.SetActive(true);


                        //Chest kill stats.
                        GameManager.Instance.statEpicBossesKilled++;
                        // After an epic boss kill, its stored hp is reset to full and epicBossNum
                        // cycles through 0 to 5.
                        GameManager.Instance.leadEpicBossKills++;
                        GameManager.Instance.epicBossHp = GameManager.Instance.calcEpicBossMaxHp();
                        GameManager.Instance.epicBossNum++;
                        if(GameManager.Instance.epicBossNum >= 6)
                        {
                            GameManager.Instance.epicBossNum = 0;
                        }
                        // Epic boss kills use mission number 6 in slots 4 to 6.
                        if (GameManager.Instance.m4Num == 6)
                        {
                            GameManager.Instance.m4CurrVal += 1;
                        }
                        else if (GameManager.Instance.m5Num == 6)
                        {
                            GameManager.Instance.m5CurrVal += 1;
                        }
                        else if (GameManager.Instance.m6Num == 6)
                        {
                            GameManager.Instance.m6CurrVal += 1;
                        }
                    }
                    else
                    {
                        /*
                        Coin drop first.
                        */
                        if(!isChallenge)
                        {
                            // Ordinary and orc horde kills drop a pooled coin half a unit up, and
                            // challenge kills drop nothing. The coin carries isOrcHorde and the
                            // gold lust mark.
                            GoldDrop thisGoldDrop = null;
                            for (int i = 0; i < UIManager.Instance.goldDropPool.Count; i++)
                            {
                                if (!UIManager.Instance.goldDropPool[i].gameObject.activeSelf)    //Checking if this has any logs of being inactive.
                                {
                                    thisGoldDrop = UIManager.Instance.goldDropPool[i];
                                    break;
                                }
                            }
                            if (thisGoldDrop != null)
                            {
                                thisGoldDrop.transform.position = transform.position + new Vector3(0, .5f, 0);  //A half unit higher.
                                thisGoldDrop.isMiniBoss = false;
                                thisGoldDrop.isBoss = false;
                                thisGoldDrop.isChestMimic = false;
                                thisGoldDrop.isEpicBoss = false;
                                thisGoldDrop.isOrcHorde = isOrcHorde;
                                thisGoldDrop.goldLustMark = goldLustMark;
                                thisGoldDrop.shieldType = shieldType;

                                thisGoldDrop.gameObject.SetActive(true);
                            }
                        }


                        //Alwaeys (Put this enemy kill shit here for OrcHordes.)
                        GameManager.Instance.statEnemiesKilled++; //Adding to stats.
                        // These counters run for every ordinary, orc and challenge kill, but not
                        // for bosses, mini bosses, chests or epic bosses, which have their own
                        // counters above.
                        GameManager.Instance.leadEnemiesKilled++;
                        if(isOrcHorde)
                        {
                            // orcsInPlay is lowered here on an orc kill, and orc horde kills use
                            // mission number 7 in slots 1 to 3.
                            EnemyManager.Instance.orcsInPlay--;
                            GameManager.Instance.statOrcHordeKills++;
                            GameManager.Instance.leadOrcHordeKills++;
                            if (GameManager.Instance.m1Num == 7)
                            {
                                GameManager.Instance.m1CurrVal += 1;
                            }
                            else if (GameManager.Instance.m2Num == 7)
                            {
                                GameManager.Instance.m2CurrVal += 1;
                            }
                            else if (GameManager.Instance.m3Num == 7)
                            {
                                GameManager.Instance.m3CurrVal += 1;
                            }
                        }
                        //Challenge Mode.
                        if(isChallenge)
                        {
                            // Challenge kills lower the map's remaining enemy count and raise
                            // challengeKills. The normal wave-completion call below is skipped
                            // while a challenge map is loading or playing.
                            EnemyManager.Instance.challengeMapEnemyCount -= 1;
                            EnemyManager.Instance.challengeKills += 1;
                        }
                        //Tourn.
                        if(GameManager.Instance.tournActive)
                        {
                            // The tournament score only rises when tournOnType is 3.
                            if(GameManager.Instance.tournOnType == 3)
                            {
                                GameManager.Instance.tournScore += 1;
                            }
                        }



                        //Seeing which tower type killed the enemy for mission completion.
                        if (GameManager.Instance.m1Num == 1)
                        {
                            // Mission number 1 in slots 1 to 3 counts every one of these kills.
                            // Numbers 2, 3 and 4 below count kills by melee, range and mage
                            // towers, using the type read at the start of the hit.
                            GameManager.Instance.m1CurrVal += 1;
                        }
                        else if (GameManager.Instance.m2Num == 1)
                        {
                            GameManager.Instance.m2CurrVal += 1;
                        }
                        else if (GameManager.Instance.m3Num == 1)
                        {
                            GameManager.Instance.m3CurrVal += 1;
                        }


                        if (fromTowerType == 1)
                        {
                            if (GameManager.Instance.m1Num == 2)
                            {
                                GameManager.Instance.m1CurrVal += 1;
                            }
                            else if (GameManager.Instance.m2Num == 2)
                            {
                                GameManager.Instance.m2CurrVal += 1;
                            }
                            else if (GameManager.Instance.m3Num == 2)
                            {
                                GameManager.Instance.m3CurrVal += 1;
                            }
                        }
                        else if (fromTowerType == 2)
                        {
                            if (GameManager.Instance.m1Num == 3)
                            {
                                GameManager.Instance.m1CurrVal += 1;
                            }
                            else if (GameManager.Instance.m2Num == 3)
                            {
                                GameManager.Instance.m2CurrVal += 1;
                            }
                            else if (GameManager.Instance.m3Num == 3)
                            {
                                GameManager.Instance.m3CurrVal += 1;
                            }
                        }
                        else if (fromTowerType == 3)
                        {
                            if (GameManager.Instance.m1Num == 4)
                            {
                                GameManager.Instance.m1CurrVal += 1;
                            }
                            else if (GameManager.Instance.m2Num == 4)
                            {
                                GameManager.Instance.m2CurrVal += 1;
                            }
                            else if (GameManager.Instance.m3Num == 4)
                            {
                                GameManager.Instance.m3CurrVal += 1;
                            }
                        }

                        //Seeing if killed by spell for mission completion.
                        if (_fromSkill)
                        {
                            // Spell kills, meaning any _fromSkill hit including bleed ticks, go to
                            // the first of slots 7 to 9 whose number is 1.
                            if (GameManager.Instance.m7Num == 1)
                            {
                                GameManager.Instance.m7CurrVal += 1;
                            }
                            else if (GameManager.Instance.m8Num == 1)
                            {
                                GameManager.Instance.m8CurrVal += 1;
                            }
                            else if (GameManager.Instance.m9Num == 1)
                            {
                                GameManager.Instance.m9CurrVal += 1;
                            }
                        }
                    }
                    // Checked once per kill, after all the counters above, boss and chest ones
                    // included.
                    GameManager.Instance.checkMissionCompletion(); //Just putting this here in case enemiesKilled triggers a mission.

                    //Checking if the wave is Completed.
                    if(!UIManager.Instance.isLoadingChallengeMap && !UIManager.Instance.isPlayingChallengeMap && EnemyManager.Instance.listCurrEnemies.Count == 0)
                    {
                        // Runs after this enemy's removal, so on the final kill the list is
                        // already empty and the wave completes.
                        GameManager.Instance.completedWave();
                    }

                    // The two-second delay gives the Die animation time to play. Meanwhile currHp
                    // is zero, so Update and takeDamage ignore the body.
                    Destroy(this.gameObject, 2);
                }
            }
        }
    }

    /// <summary>
    /// Takes the enemy to label as a parameter, so area spells can show immune on a neighbour. The
    /// text is parented to that enemy's follower.
    /// </summary>
    public void showSpellImmuneText(Enemy thisEnemy)
    {
        Text thisText = null;
        for (int i = 0; i < UIManager.Instance.dmgTextPool.Count; i++)
        {
            if (!UIManager.Instance.dmgTextPool[i].gameObject.activeSelf)
            {
                thisText = UIManager.Instance.dmgTextPool[i];
                break;
            }
        }
        if (thisText != null)
        {
            thisText.transform.position = new Vector3(0, 0, 0);
            thisText.fontSize = 18;
            thisText.color = UIManager.colorPuke;
            thisText.text = "immune";
            thisText.transform.SetParent(thisEnemy.uiFollower, false);
            thisText.gameObject.SetActive(true);
        }
    }

    private void dealSplashDmg(float _radius, double _dmg, Tower _fromTower)
    {
        // Walks the list backwards because a kill removes that enemy from listCurrEnemies
        // mid-loop, which would otherwise shift the indices still to visit. The this check keeps
        // the struck enemy out of its own splash.
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy != this)    //Can't harm ourself.
            {
                if(thisEnemy.currHp > 0)    //Should be alive.
                {
                    if (thisEnemy.isInGameArea)    //Should be in the game area.
                    {
                        if(_fromTower.subClass.towerType != thisEnemy.shieldType)    //Shield Checks.
                        {
                            if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                            {
                                thisEnemy.takeDamage(_dmg, false, _fromTower, false, false);    //False def here, but I don't think crits are really going to factor into splash damage too much.
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same filters as dealSplashDmg but does not exclude this enemy, so the spell's own
    /// target takes its damage through this loop. Hits are marked _fromSkill for immunity, colour
    /// and missions.
    /// </summary>
    private void dealSkillSplashDmg(float _radius, double _dmg, Tower _fromTower)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.currHp > 0)    //Should be alive.
            {
                if (thisEnemy.isInGameArea)    //Should be in the game area.
                {
                    if (_fromTower.subClass.towerType != thisEnemy.shieldType)    //Shield Checks.
                    {
                        if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                        {
                            thisEnemy.takeDamage(_dmg, false, _fromTower, false, true);    //False def here, but I don't think crits are really going to factor into splash damage too much.
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a pooled effect one unit above this enemy; if the pool has no free object, nothing is
    /// shown.
    /// </summary>
    private void spawnSkillParticles(List<GameObject> _thisPool)
    {
        GameObject newParticles = UIManager.Instance.getPoolObject(_thisPool);
        if (newParticles != null)
        {
            newParticles.transform.position = transform.position + new Vector3(0, 1, 0);   //1f higher.
            newParticles.SetActive(true);
        }
    }

    /// <summary>
    /// The visual is only attached on the first frost. Reapplying resets the timer to _time even
    /// when that is shorter, keeps the stronger slow, and recalculates speed at once, which frost
    /// splash relies on for neighbours.
    /// </summary>
    public void applyFrost(float _slowAmt, float _time)
    {
        //First Checks.
        if (skillNum == 4)
        {//Skill 4 is immune to spells.
            showSpellImmuneText(this);
            return;
        }

        //Spell effect.
        if (!isFrosted)        //Check if Bool was active before, if not then create the graphic and set active.
        {
            StatusEffectFollower thisFrostedEffect = null;
            for (int i = 0; i < UIManager.Instance.frostPool.Count; i++)
            {
                if (!UIManager.Instance.frostPool[i].gameObject.activeSelf)
                {
                    thisFrostedEffect = UIManager.Instance.frostPool[i];
                    break;
                }
            }
            if (thisFrostedEffect != null)
            {
                thisFrostedEffect.targetEnemy = this;
                thisFrostedEffect.gameObject.SetActive(true);
            }
        }
        isFrosted = true;
        frostedTimer = _time;
        if(frostedSlowAmt < _slowAmt)
        {
            frostedSlowAmt = _slowAmt;
        }
        useMoveSpeed = calcUseMoveSpeed();
    }

    /// <summary>
    /// Unlike the damage splashes, this skips only shieldType 3 and includes this enemy. Each
    /// target runs its own applyFrost, so immunity and speed updates happen per enemy.
    /// </summary>
    private void applyFrostSplash(float _radius, float _slowAmt, float _time)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.currHp > 0)    //Should be alive.
            {
                if (thisEnemy.isInGameArea)    //Should be in the game area.
                {
                    if (thisEnemy.shieldType != 3)    //Shield Checks.
                    {
                        if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                        {
                            thisEnemy.applyFrost(_slowAmt, _time);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps the stronger stored slow and tick damage but always takes the new tower and duration.
    /// It does not recalculate speed, so useSpell's mage branch has to do that after calling it.
    /// </summary>
    private void applyBleed(float _slowAmt, double _dmgAmt, Tower _fromTower, float _time)
    {
        //First Checks.
        if (skillNum == 4)
        {//Skill 4 is immune to spells.
            showSpellImmuneText(this);
            return;
        }

        //Spell effect.
        if (!isBleeding)        //Check if Bool was active before, if not then create the graphic and set active.
        {
            StatusEffectFollower thisBleedingEffect = null;
            for (int i = 0; i < UIManager.Instance.bleedPool.Count; i++)
            {
                if (!UIManager.Instance.bleedPool[i].gameObject.activeSelf)
                {
                    thisBleedingEffect = UIManager.Instance.bleedPool[i];
                    break;
                }
            }
            if (thisBleedingEffect != null)
            {
                thisBleedingEffect.targetEnemy = this;
                thisBleedingEffect.gameObject.SetActive(true);
            }
        }
        isBleeding = true;
        bleedingTimer = _time;
        bleedingDmgTower = _fromTower;


        //Check if upgrade was better or not for stacking effects.
        if (bleedingSlowAmt < _slowAmt)
        {
            bleedingSlowAmt = _slowAmt;
        }
        if (bleedingDmgAmt < _dmgAmt)
        {
            bleedingDmgAmt = _dmgAmt;
        }
    }

    /// <summary>
    /// Stun, confusion and lightning share one stun visual, so a new follower is only attached when
    /// none of the three is active.
    /// </summary>
    private void applyStun(float _stunTime)
    {
        //First Checks.
        if (skillNum == 4)
        {//Skill 4 is immune to spells.
            showSpellImmuneText(this);
            return;
        }

        //Spell effect.
        if (!isStunned && !isConfused && !isLightninged)
        {
            StunEffectFollower thisStunEffect = null;
            for (int i = 0; i < UIManager.Instance.stunPool.Count; i++)
            {
                if (!UIManager.Instance.stunPool[i].gameObject.activeSelf)
                {
                    thisStunEffect = UIManager.Instance.stunPool[i];
                    break;
                }
            }
            if (thisStunEffect != null)
            {
                thisStunEffect.targetEnemy = this;
                thisStunEffect.gameObject.SetActive(true);
            }
        }
        isStunned = true;
        if (_stunTime > stunnedTimer)
        {
            stunnedTimer = _stunTime;
        }
    }

    /// <summary>
    /// Takes time before radius. It skips shieldType 1 and includes this enemy.
    /// </summary>
    private void applyStunSplash(float _stunTime, float _radius)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.currHp > 0)    //Should be alive.
            {
                if (thisEnemy.isInGameArea)    //Should be in the game area.
                {
                    if (thisEnemy.shieldType != 1)    //Shield Checks.
                    {
                        if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                        {
                            thisEnemy.applyStun(_stunTime);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A mark object is attached only while the level is 1 or less, so the first gold lust shows it
    /// and later ones only raise the stored level.
    /// </summary>
    private void applyGoldLust(int _goldAmt)
    {
        //First Checks.
        if (skillNum == 4)
        {//Skill 4 is immune to spells.
            showSpellImmuneText(this);
            return;
        }

        //Spell effect.
        if (goldLustMark <= 1)        //Check if Bool was active before, if not then create the graphic and set active.
        {
            GoldLustMark thisGoldLust = null;
            for (int i = 0; i < UIManager.Instance.goldLustMarkPool.Count; i++)
            {
                if (!UIManager.Instance.goldLustMarkPool[i].gameObject.activeSelf)
                {
                    thisGoldLust = UIManager.Instance.goldLustMarkPool[i];
                    break;
                }
            }
            if (thisGoldLust != null)
            {
                thisGoldLust.targetEnemy = this;
                thisGoldLust.gameObject.SetActive(true);
            }
        }

        //Check if upgrade was better or not for goldLust marks.
        if (_goldAmt > goldLustMark)
        {
            goldLustMark = _goldAmt;
        }
    }

    /// <summary>
    /// Uses the same filter pattern as the other splashes and skips shieldType 2.
    /// </summary>
    private void applyGoldLustSplash(int _goldAmt, float _radius)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.currHp > 0)    //Should be alive.
            {
                if (thisEnemy.isInGameArea)    //Should be in the game area.
                {
                    if (thisEnemy.shieldType != 2)    //Shield Checks.
                    {
                        if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                        {
                            thisEnemy.applyGoldLust(_goldAmt);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hits every eligible enemy within _radius of this one, this one included. Immunity is checked
    /// here, per enemy, so immune neighbours only get text. Each other enemy takes the damage, gets
    /// the shared stun visual and has its lightning slow and time raised to the larger values
    /// before its speed is recalculated. Movement is never stopped.
    /// </summary>
    private void applyLightning(float _radius, double _dmg, Tower _fromTower, float _time, float _slowAmt)
    {
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)    //Loop through all enemies?
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            if (thisEnemy.currHp > 0)    //Should be alive.
            {
                if (thisEnemy.isInGameArea)    //Should be in the game area.
                {
                    if(_fromTower.subClass.towerType != thisEnemy.shieldType)    //Shield Checks.
                    {
                        if ((thisEnemy.transform.position - transform.position).magnitude <= _radius)   //Radius check.
                        {
                            // IMPORTANT CHECKS FOR SKILLS!
                            if(thisEnemy.skillNum == 4)
                            {
                                showSpellImmuneText(thisEnemy);
                            }
                            else
                            {
                                //Damage.
                                thisEnemy.takeDamage(_dmg, false, _fromTower, false, true);    //False def here, but I don't think crits are really going to factor into splash damage too much.
                                                                                              //Bool on if this is from a Skill or not.
                                                                                              //Now Slow and stun part.
                                                                                              //Stunned visual for enemies. Not cc stunned.
                                if (!thisEnemy.isStunned && !thisEnemy.isConfused && !thisEnemy.isLightninged)
                                {
                                    StunEffectFollower thisStunEffect = null;
                                    for (int j = 0; j < UIManager.Instance.stunPool.Count; j++)
                                    {
                                        if (!UIManager.Instance.stunPool[j].gameObject.activeSelf)
                                        {
                                            thisStunEffect = UIManager.Instance.stunPool[j];
                                            break;
                                        }
                                    }
                                    if (thisStunEffect != null)
                                    {
                                        thisStunEffect.targetEnemy = thisEnemy;
                                        thisStunEffect.gameObject.SetActive(true);
                                    }
                                }

                                //Yes slow.
                                thisEnemy.isLightninged = true;
                                if (_time > thisEnemy.lightningedTimer)
                                {
                                    thisEnemy.lightningedTimer = _time;
                                }
                                if (thisEnemy.lightningedSlowAmt < _slowAmt)
                                {
                                    thisEnemy.lightningedSlowAmt = _slowAmt;
                                }
                                thisEnemy.useMoveSpeed = thisEnemy.calcUseMoveSpeed();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Has no skill 4 check and no shield check. The freeze stops movement in Update just like a
    /// stun and keeps the longer of two times.
    /// </summary>
    public void applyFreeze(float _time)
    {
        if (!isFrozen)        //Check if Bool was active before, if not then create the graphic and set active.
        {
            StatusEffectFollower thisFrozenEffect = null;
            for (int i = 0; i < UIManager.Instance.freezePool.Count; i++)
            {
                if (!UIManager.Instance.freezePool[i].gameObject.activeSelf)
                {
                    thisFrozenEffect = UIManager.Instance.freezePool[i];
                    break;
                }
            }
            if (thisFrozenEffect != null)
            {
                thisFrozenEffect.targetEnemy = this;
                thisFrozenEffect.gameObject.SetActive(true);
            }
        }
        isFrozen = true;
        if (_time > frozenTimer)
        {
            frozenTimer = _time;
        }
    }

    /// <summary>
    /// The path index is stepped back only when confusion starts, not when it is reapplied, so
    /// there is only ever one step of backtracking to undo.
    /// </summary>
    private void applyConfuse(float _time)
    {
        //First Checks.
        if (skillNum == 4)
        {//Skill 4 is immune to spells.
            showSpellImmuneText(this);
            return;
        }

        //Spell effect.
        if (!isStunned && !isConfused && !isLightninged)
        {
            StunEffectFollower thisStunEffect = null;
            for (int i = 0; i < UIManager.Instance.stunPool.Count; i++)
            {
                if (!UIManager.Instance.stunPool[i].gameObject.activeSelf)
                {
                    thisStunEffect = UIManager.Instance.stunPool[i];
                    break;
                }
            }
            if (thisStunEffect != null)
            {
                thisStunEffect.targetEnemy = this;
                thisStunEffect.gameObject.SetActive(true);
            }
        }
        if(!isConfused)
        {//If should be confused right now, then we make them move backwards by 1 path number. This'll need a recheck for anything after.
            // Example: an enemy heading to waypoint 5 gets index 4 and turns back toward waypoint
            // 4.
            onPathNum -= 1;
        }
        isConfused = true;
        if (_time > confusedTimer)
        {
            confusedTimer = _time;
        }
    }

    public void makeGoIdle()  //Guess this is just a one time thing per wave. Instead of playing it constantly.
    {
        //Setting animation.
        animator.Play("Idle");
    }

    // Update is called once per frame
    void Update()
    {
        //A simple helper thing.
        float useSpeed = Time.deltaTime * GameManager.Instance.settings2xSpeed;

        //Checking if paused or defeatPanel activated.
        if (UIManager.Instance.gameIsPaused || UIManager.Instance.defeatPanel.activeSelf)
        {
            // Pause and the defeat panel stop every enemy, because each enemy checks them itself
            // each frame.
            return;
        }

        //Safety catch, don't want moving pass defeat.
        if (currHp <= 0)
        {
            return;
        }

        //Waiting to move.
        if (waitToMoveTimer > 0)
        {
            // The spawn delay runs on scaled time. When it ends, the enemy snaps to waypoint 0 of
            // its path, starts counting as in the game area, and heads for waypoint 1 because
            // onPathNum starts at 1.
            waitToMoveTimer -= useSpeed;
            if (waitToMoveTimer <= 0)
            {
                //Setting Position.
                if (!isChallenge)
                {
                    transform.position = EnemyManager.Instance.listUsePath[0].position;
                }
                else
                {
                    if(challengePathNum == 0)
                    {
                        transform.position = EnemyManager.Instance.listChallengePath1[0].position;
                    }
                    else if(challengePathNum == 1)
                    {
                        transform.position = EnemyManager.Instance.listChallengePath2[0].position;
                    }
                    else
                    {
                        transform.position = EnemyManager.Instance.listChallengePath3[0].position;
                    }
                }
                isInGameArea = true;

                //Setting Animation.
                animator.Play("Run");
            }
            else
            {
                // Nothing else runs during the delay, status timers included.
                return;
            }
        }

        //Teleporation skill.
        if(skillNum == 5)
        {
            // Teleport waits while the enemy is confused. When it is due, the enemy jumps onto the
            // waypoint it was walking to, and the arrival check below advances onPathNum on the
            // same frame. Only listUsePath is read, since challenge enemies never roll skills.
            skillTeleportTimer -= useSpeed;
            if(skillTeleportTimer <= 0 && !isConfused)
            {
                // On a path of 10 waypoints the jump happens only while the target index is 8 or
                // lower. The timer is rerolled even when no jump happens.
                if(onPathNum < EnemyManager.Instance.listUsePath.Count - 1)  //One before the end of the path.
                {
                    //Spawning particles at the current location.
                    GameObject thisParticleObj = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillTelePool);
                    if (thisParticleObj != null)
                    {
                        thisParticleObj.transform.position = transform.position + new Vector3(0, .5f, 0);   //.5f higher.
                        thisParticleObj.SetActive(true);
                    }

                    //Move this enemy.
                    Vector3 useMovePos = EnemyManager.Instance.listUsePath[onPathNum].position;     //Teleports to the path point it is currently walking towards.

                    //Spawning particles at the new location.
                    GameObject thisParticleObj2 = UIManager.Instance.getPoolObject(UIManager.Instance.enemySkillTelePool);
                    if (thisParticleObj2 != null)
                    {
                        thisParticleObj2.transform.position = useMovePos + new Vector3(0, 1.5f, 0);   //1.5f higher.
                        thisParticleObj2.SetActive(true);
                    }
                    //Now Move.
                    transform.position = useMovePos;
                }

                //Timer.
                skillTeleportTimer = Random.Range(12f, 20f);
            }
        }

        //Checking Frost Child Stuff.
        if (isFrosted)
        {
            // When frost ends, speed is recalculated without it; the stored slow amount is kept
            // for the next comparison.
            frostedTimer -= useSpeed;
            if (frostedTimer <= 0)
            {
                isFrosted = false;
                useMoveSpeed = calcUseMoveSpeed();
            }
        }

        //Checking Bleeding Child Stuff.
        if (isBleeding)
        {
            // One tick lands per full second of scaled time, and the timer is reset to 0, so
            // leftover fractions are dropped. At 60 frames a second with settings2xSpeed 2, a tick
            // lands about every 30 frames.
            bleedingDmgTimer += useSpeed;
            if(bleedingDmgTimer >= 1)
            {
                bleedingDmgTimer = 0;
                // A tick can kill the enemy, which is why the hp check follows.
                takeDamage(bleedingDmgAmt, false, bleedingDmgTower, false, true);
            }

            bleedingTimer -= useSpeed;
            if (bleedingTimer <= 0)
            {
                isBleeding = false;
                useMoveSpeed = calcUseMoveSpeed();
            }
        }

        //Definite return out of function here. If dead.
        if (currHp <= 0)
        {
            return;
        }

        //Checking other child effects.
        if (isStunned)
        {
            // These timers keep running while the enemy is stunned or frozen, so a stun uses up
            // confusion and lightning time.
            stunnedTimer -= useSpeed;
            if (stunnedTimer <= 0)
            {
                isStunned = false;

                //Setting Animation.
                animator.Play("Run");
            }
        }

        if (isLightninged)
        {
            lightningedTimer -= useSpeed;
            if (lightningedTimer <= 0)
            {
                isLightninged = false;
                useMoveSpeed = calcUseMoveSpeed();
            }
        }

        if (isConfused)
        {
            confusedTimer -= useSpeed;
            // Example: confused while heading to 5, the enemy turned back to 4, arrived and moved
            // on to 3. When confusion expires the index becomes 4, and the enemy walks forward
            // again.
            if (confusedTimer <= 0)
            {
                onPathNum += 1;     //Doing this to correct the confused movement backwards.
                isConfused = false;
            }
        }

        if (isFrozen)
        {
            frozenTimer -= useSpeed;
            if (frozenTimer <= 0)
            {
                isFrozen = false;

                //Setting Animation.
                animator.Play("Run");
            }
        }

        //Actually return out of the function if stunned.
        if (isStunned || isFrozen)
        {
            //Setting Animation.
            if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                // Idle is only replayed when it is not already the current state, so the animation
                // is not restarted every frame.
                animator.Play("Idle");
            }
            // A stun or freeze skips both movement and the end-of-path check.
            return;
        }

        //Moving.
        //Instant kill for epic bosses and chest mimics at end of path don't do damage.
        //Setting up which list is in use.
        int usePathLength = 0;
        // The length comes from the same list the enemy walks. An index equal to it means the last
        // waypoint has been reached.
        if(!isChallenge)
        {
            usePathLength = EnemyManager.Instance.listUsePath.Count;
        }
        else
        {
            if(challengePathNum == 0)
            {
                usePathLength = EnemyManager.Instance.listChallengePath1.Count;
            }
            else if (challengePathNum == 1)
            {
                usePathLength = EnemyManager.Instance.listChallengePath2.Count;
            }
            else
            {
                usePathLength = EnemyManager.Instance.listChallengePath3.Count;
            }
        }

        if (onPathNum == usePathLength)
        {
            // Any enemy other than a chest mimic, epic boss or orc causes defeat: the overlay
            // panels close, every enemy idles, and once the defeat panel is shown the check at the
            // top of Update stops all enemies.
            if (!isChestMimic && !isEpicBoss && !isOrcHorde)
            {
                //Time to defeat, koi.

                //Disabling panels that could be on.
                UIManager.Instance.challengeMapPanel.SetActive(false);
                UIManager.Instance.epicBossPanel.SetActive(false);
                UIManager.Instance.orcHordePanel.SetActive(false);
                UIManager.Instance.tournNaPanel.SetActive(false);
                UIManager.Instance.bossRushPanel.SetActive(false);

                //Setting all enemies to idle.
                for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
                {
                    Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
                    thisEnemy.animator.Play("Idle");
                }

                //Evil laugh plays for defeat.
                SoundManager.Instance.playEvilLaugh();

                //Defeat panel.
                if (UIManager.Instance.isPlayingChallengeMap)
                {
                    //Challenge Mode, just go back and don't tell them anything. Since further challenge mode challenges cause confusion.
                    UIManager.Instance.endChallengeMap();
                }
                else
                {
                    //Checking For New Player.
                    if (GameManager.Instance.onWaveNum <= 10 && GameManager.Instance.statPrestiges == 0)
                    {
                        UIManager.Instance.defeatNewPlayerPanel.SetActive(true);
                        UIManager.Instance.defeatNewPlayerWaveText.text = GameManager.Instance.onWaveNum.ToString("n0");
                    }
                    else
                    {
                        UIManager.Instance.defeatPanel.SetActive(true);
                    }
                }
            }
            else
            {
                //Particles.
                UIManager.Instance.particlesTeleportEnemyAwayEnd.transform.position = transform.position + new Vector3(0, .5f, 0);
                // An escaping chest mimic, epic boss or orc is simply removed. One shared effect
                // object marks the spot, no stats, rewards or mission counts change, and the wave
                // completes if no enemies remain. Destroy takes effect at the end of the frame, so
                // the count check after it still runs.
                UIManager.Instance.particlesTeleportEnemyAwayEnd.SetActive(true);

                //Removing form current enemy list.
                EnemyManager.Instance.listCurrEnemies.Remove(this);

                //Destroying.
                Destroy(this.gameObject);

                if(EnemyManager.Instance.listCurrEnemies.Count == 0)
                {
                    //Won the wave.
                    GameManager.Instance.completedWave();
                }
            }
        }
        else
        {
            //Setting new position.
            Vector3 usePos = new Vector3();
            if (!isChallenge)
            {
                usePos = EnemyManager.Instance.listUsePath[onPathNum].position;
            }
            else
            {
                if (challengePathNum == 0)
                {
                    usePos = EnemyManager.Instance.listChallengePath1[onPathNum].position;
                }
                else if (challengePathNum == 1)
                {
                    usePos = EnemyManager.Instance.listChallengePath2[onPathNum].position;
                }
                else
                {
                    usePos = EnemyManager.Instance.listChallengePath3[onPathNum].position;
                }
            }

            // MoveTowards never overshoots the waypoint. At speed 2.5, 60 frames a second and
            // settings2xSpeed 2, the enemy moves about .083 units a frame.
            transform.position = Vector3.MoveTowards(transform.position, usePos, useMoveSpeed * useSpeed);
            //Smooth rotation.
            transform.localRotation = UtilityMethods.SmoothlyLook(transform, usePos);

            //Checking if reached the target.
            if (Vector3.Distance(transform.position, usePos) < .25f)
            {
                // Arriving within .25 units advances to the next waypoint, or steps back to the
                // previous one while confused. An index that reaches the list length is handled on
                // the next frame as the path end.
                if(!isConfused)
                {
                    onPathNum += 1;
                }
                else
                {
                    onPathNum -= 1;
                    // When backtracking would target waypoint 0, or passes it after confusion began
                    // on the way to waypoint 1, the index goes back to 1 and confusion is cleared
                    // early, so the expiry step in the status checks cannot add a second step.
                    if(onPathNum <= 0)
                    {//We have reached the start of the path again, set isconfused to false again. Should prevent going backwards through all paths.
                        onPathNum = 1;
                        isConfused = false;
                        confusedTimer = 0;
                    }
                }
            }
        }
    }
}
