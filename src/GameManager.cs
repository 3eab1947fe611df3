/*
 * Holds the player's saved state as public fields, written to and read from JSON as one object,
 * and drives the game loop from Update. completedWave runs after each cleared wave: it grants
 * highest-wave rewards, updates the tournament score and missions, raises baseEnemyHp for the next
 * wave, spawns that wave and saves. Update counts real seconds for play time, pack offers, timed
 * missions and the orc horde, and ticks hero-skill timers scaled by game speed. While connected it
 * also calls checkTimes every 20 seconds and updateLeaderboards every 60. checkTimes reads server
 * time and title data from PlayFab and sets the daily, challenge, epic boss and tournament states
 * from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has awakened, and if several instances
    /// exist the last one to wake wins. Methods of this class also reach fields through it, which
    /// is the same object while only one instance exists.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Tournament days for checkTimes, stored as DayOfWeek ints (Sunday 0, Wednesday 3). The
    /// countdown shown on other days finds its target from Wednesday and 7 directly, so changing
    /// these two constants alone does not move that countdown.
    /// </summary>
    const int day1 = (int)DayOfWeek.Sunday;
    const int day2 = (int)DayOfWeek.Wednesday;

    //general
    [Header("General")]
    public string playerName;
    public int onVersionNum; //used for forcing updates
    /// <summary>
    /// Set true by checkTimes when stats pass fixed limits. While true, updateLeaderboards sends
    /// nothing, the tournament score is sent as 0 and checkTimes returns early. As a public field
    /// it is saved and restored with the rest of the JSON.
    /// </summary>
    public bool isAutoBanned; //determines if they are allowed to be on leaderboards

    //resources
    [Header("Resources")]
    public int resGold; //main, hard, chal
    public int resGems; //main, hard, chal
    public int resBps; //main, chal
    public int resOrbs;

    //maps
    [Header("Maps")]
    public int onMapNum; //1=main, 2=hard unbranched, 3=chal unbranched, 10000=chal branched
    /// <summary>
    /// completedWave advances this by one, or up to the next multiple of 5 in boss rush, and holds
    /// it at 20000.
    /// </summary>
    public int onWaveNum;
    /// <summary>
    /// Both flags are cleared by completedWave once a wave below 20000 is passed.
    /// </summary>
    public bool waveAttempted;
    public bool movedTower;

    //enemies
    [Header("Enemies")]
    public double baseEnemyHp;
    /// <summary>
    /// Copy of baseEnemyHp taken when a new highest wave is completed, before the wave number
    /// advances. Epic boss max HP is 30 times this value.
    /// </summary>
    public double baseHpAtHighestWave;

    //boss rush
    [Header("Boss Rush")]
    public int maxBossRushWave;

    //hero collections
    [Header("Hero Collections")]
    public int heroColl1; //barbarian family
    public int heroColl2; //valkyrie family
    public int heroColl3; //squire family
    public int heroColl4; //oracle family
    public int heroColl5; //shadow family
    public int heroColl6; //wizard family
    public int heroColl7; //knight and archer family
    public int heroColl8; //collectors and shipwrights family

    //auras
    [Header("Auras")]
    public int auraLvl1;
    public int auraLvl2;
    public int auraLvl3;
    public int auraLvl4;
    public int auraLvl5;
    public int auraLvl6;
    public int auraLvl7;
    public int auraLvl8;
    public int auraLvl9;
    public int auraLvl10;
    public int auraLvl11;
    public int auraLvl12;

    //artifacts
    [Header("Artifacts")]
    public int artNextLvl;
    public int artLvl1;
    public int artLvl2;
    public int artLvl3;
    public int artLvl4;
    public int artLvl5;
    public int artLvl6;
    public int artLvl7;
    public int artLvl8;
    public int artLvl9;
    public int artLvl10;

    //iaps
    [Header("IAPs")]
    public bool iap2xAdRewards;
    public bool iap2xGameSpeed;
    /// <summary>
    /// Seconds of temporary 2x speed left. Update lowers it once per second, and at zero it drops
    /// settings2xSpeed to 1.15 unless iap2xGameSpeed is owned.
    /// </summary>
    public int iap2xSpeedTemp; //not saved
    public bool iap2xGoldDrop;
    public bool iap2xHeroDamage;
    public bool iap2xRarerHeroes;
    public bool iapSkipAds;
    public bool iapTournBoost;
    public bool iapStarterPack; //deprecated use of variable
    public bool iapProPack; //deprecated use of variable
    public bool iapEpicPack; //deprecated use of variable
    public bool iapOfflineGold;
    public bool iapAdsBundle;
    public bool iapSlayerBundle;
    public bool iapProgressBundle;

    //offline
    [Header("Offline Gold")]
    public string lastPlayTime;

    //daily
    [Header("Daily Play")]
    public string dailyPlayNextTime;
    public int dailyPlayConsecDays;

    //tournament
    [Header("Tournament")]
    [NonSerialized] public bool tournActive; //not saved
    public bool tournClaimedReward;
    public int tournBracket; //0=uncertain
    /// <summary>
    /// For the waves type this keeps the best 100000-per-wave score. For the enemies type
    /// completedWave adds 1 per cleared wave.
    /// </summary>
    public int tournScore;
    /// <summary>
    /// Date the player last joined a tournament. It is compared by date with the server's
    /// TournamentDate to choose the play, playing and claim states, and on first run it is seeded
    /// five days back.
    /// </summary>
    public string tournLastDate;
    /// <summary>
    /// Filled from the TournamentDate title-data key on each checkTimes.
    /// </summary>
    [NonSerialized] public string tournOnDate; //not saved
    /// <summary>
    /// From the TournamentType key: 1 scores by wave and run time, 2 adds a point per wave.
    /// int.Parse throws if the value is not a number.
    /// </summary>
    [NonSerialized] public int tournOnType; //not saved
    [NonSerialized] public int tournStatus; //not saved, 1=played, 2=playing, 3=claim, 4=wait, 5=no connection

    //challenge map
    [Header("Challenge Map")]
    public string challengeMapNextDate;
    public int challengeMapKillRecord;

    //epic boss
    [Header("Epic Boss")]
    public string epicBossNextTime;
    public int epicBossNum; //1=dojo, 2=forest, 3=cave
    /// <summary>
    /// Remaining epic boss HP. completedWave raises it to the new maximum only when it was exactly
    /// at the old full value.
    /// </summary>
    public double epicBossHp;

    //orc horde
    [Header("Orc Horde")]
    public int orcHordeNextTime;
    /// <summary>
    /// Seconds left in a running horde. While above zero, Update counts this down and shows it
    /// instead of the wait timer.
    /// </summary>
    [NonSerialized] public int orcHordeActiveTime; //not saved

    //video ads
    [Header("Video Ads")]
    public int adMilestones;
    public int adsWatched;

    //research upgrades
    [Header("Research")]
    public int resLvlDamage;
    public int resLvlAttSpeed;
    public int resLvlCritChance;
    public int resLvlCritDamage;
    public int resLvlRange;
    public int resLvlSpellCd;
    public int resLvlSkill1;
    public int resLvlSkill2;
    public int resLvlSkill3;
    public int resLvlSkill4;
    public int resLvlSkill5;

    //tournament cards
    [Header("Tourney Cards")]
    public int cardAllDmg1;
    public int cardAllDmg2;
    public int cardAllDmg3;
    public int cardAllDmg4;
    public int cardAllDmg5;
    
    public int cardMeleeDmg1;
    public int cardMeleeDmg2;
    public int cardMeleeDmg3;
    public int cardMeleeDmg4;
    public int cardMeleeDmg5;

    public int cardRangeDmg1;
    public int cardRangeDmg2;
    public int cardRangeDmg3;
    public int cardRangeDmg4;
    public int cardRangeDmg5;

    public int cardMageDmg1;
    public int cardMageDmg2;
    public int cardMageDmg3;
    public int cardMageDmg4;
    public int cardMageDmg5;
    
    public int cardCritChance1;
    public int cardCritChance2;
    public int cardCritChance3;
    public int cardCritChance4;
    public int cardCritChance5;

    public int cardCritDmg1;
    public int cardCritDmg2;
    public int cardCritDmg3;
    public int cardCritDmg4;
    public int cardCritDmg5;

    public int cardRange1;
    public int cardRange2;
    public int cardRange3;
    public int cardRange4;
    public int cardRange5;
    
    public int cardBaseGold1;
    public int cardBaseGold2;
    public int cardBaseGold3;
    public int cardBaseGold4;
    public int cardBaseGold5;

    public int card3xGold1;
    public int card3xGold2;
    public int card3xGold3;
    public int card3xGold4;
    public int card3xGold5;

    public int cardOfflineGold1;
    public int cardOfflineGold2;
    public int cardOfflineGold3;
    public int cardOfflineGold4;
    public int cardOfflineGold5;

    public int cardBossGold1;
    public int cardBossGold2;
    public int cardBossGold3;
    public int cardBossGold4;
    public int cardBossGold5;

    public int cardBossScrolls1;
    public int cardBossScrolls2;
    public int cardBossScrolls3;
    public int cardBossScrolls4;
    public int cardBossScrolls5;

    public int cardBossGems1;
    public int cardBossGems2;
    public int cardBossGems3;
    public int cardBossGems4;
    public int cardBossGems5;

    public int cardHordeGold1;
    public int cardHordeGold2;
    public int cardHordeGold3;
    public int cardHordeGold4;
    public int cardHordeGold5;

    public int cardEpicBossRes1;
    public int cardEpicBossRes2;
    public int cardEpicBossRes3;
    public int cardEpicBossRes4;
    public int cardEpicBossRes5;

    public int cardWaveScrolls1;
    public int cardWaveScrolls2;
    public int cardWaveScrolls3;
    public int cardWaveScrolls4;
    public int cardWaveScrolls5;

    public int cardMissionGems1;
    public int cardMissionGems2;
    public int cardMissionGems3;
    public int cardMissionGems4;
    public int cardMissionGems5;

    public int cardChallengeHp1;
    public int cardChallengeHp2;
    public int cardChallengeHp3;
    public int cardChallengeHp4;
    public int cardChallengeHp5;

    public int cardChallengeOrbs1;
    public int cardChallengeOrbs2;
    public int cardChallengeOrbs3;
    public int cardChallengeOrbs4;
    public int cardChallengeOrbs5;
    
    public int cardBossRushWave1;
    public int cardBossRushWave2;
    public int cardBossRushWave3;
    public int cardBossRushWave4;
    public int cardBossRushWave5;

    public int cardRarestHero1;
    public int cardRarestHero2;
    public int cardRarestHero3;
    public int cardRarestHero4;
    public int cardRarestHero5;

    public int cardTierExp1;
    public int cardTierExp2;
    public int cardTierExp3;
    public int cardTierExp4;
    public int cardTierExp5;
    
    //skills
    [Header("Skills")]
    public float skillCooldown1;
    public float skillCooldown2;
    public float skillCooldown3;
    public float skillCooldown4;
    public float skillCooldown5;
    /// <summary>
    /// Seconds of active effect left. While this is above zero the matching cooldown does not move,
    /// so the cooldown begins only once the effect ends.
    /// </summary>
    [NonSerialized] public float skillActive1; //not saved
    [NonSerialized] public float skillActive2; //not saved
    [NonSerialized] public float skillActive3; //not saved
    [NonSerialized] public float skillActive4; //not saved
    [NonSerialized] public float skillActive5; //not saved

    //missions
    [Header("Missions")]
    public int m1Num;
    public int m1CurrVal;
    public int m1NeedVal;

    public int m2Num;
    public int m2CurrVal;
    public int m2NeedVal;

    public int m3Num;
    public int m3CurrVal;
    public int m3NeedVal;

    public int m4Num;
    public int m4CurrVal;
    public int m4NeedVal;

    public int m5Num;
    public int m5CurrVal;
    public int m5NeedVal;

    public int m6Num;
    public int m6CurrVal;
    public int m6NeedVal;

    public int m7Num;
    public int m7CurrVal;
    public int m7NeedVal;

    public int m8Num;
    public int m8CurrVal;
    public int m8NeedVal;

    public int m9Num;
    public int m9CurrVal;
    public int m9NeedVal;

    //settings
    [Header("Settings")]
    public float settings2xSpeed;
    public bool settingsSpeedyWaves;
    public bool settingsAutoRestart;
    public bool settingsSounds;
    public bool settingsMusic;
    public int settingsLanguage; //1 = english

    //achivement levels
    [Header("Achievements")]
    public int achLvl0;
    public int achLvl1;
    public int achLvl2;
    public int achLvl3;
    public int achLvl4;
    public int achLvl5;
    public int achLvl6;
    public int achLvl7;
    public int achLvl8;
    public int achLvl9;
    public int achLvl10;
    public int achLvl11;
    public int achLvl12;
    public int achLvl13;

    //achievement stats
    [Header("Ach Stats")]
    public int statTimePlayed;
    public int statHighestWave;
    public int statMissionsCompleted;
    public int statEnemiesKilled;
    public int statMiniBossesKilled;
    public int statBossesKilled;
    public int statChestsKilled;
    public int statEpicBossesKilled;
    public int statOrcHordeKills;
    public int statCritHits;
    public int statHeroSkillsUsed;
    public int statPowerSpellsUsed;
    public int statHeroLevels;
    public int statLevelMilestones;
    public int statHeroTiers;
    public int statHeroCollections;

    //misc stats
    [Header("Misc Stats")]
    public int statPrestiges;
    public int statTotalWaves;
    public int statGoldEarned;
    public int statBpsEarned;
    public int statGemsEarned;
    public int statHeroesUnlocked;
    public int statMoneySpent;
    /// <summary>
    /// Also raised each second. The waves tournament score subtracts it from 86400, so a faster run
    /// scores higher at the same wave.
    /// </summary>
    public int statCurrRunTime; //current run

    //leaderboards update
    [Header("Leaderboards")]
    public int leadHighestWave;
    public int leadTotalWaves;
    public int leadEnemiesKilled;
    public int leadChalMapKills;
    public int leadEpicBossKills;
    public int leadOrcHordeKills;
    public int leadMoneyDaily;
    
    //versions you have unlocked
    [Header("Versions")]
    public int hasV2;
    public int hasV3;
    public int hasV4;
    public int hasV5;
    public int hasV6;
    public int hasV7;
    public int hasV8;
    public int hasV9;

    //misc
    private float updateLeaderboardsTimer = 60;
    /// <summary>
    /// Collects frame time for the once-per-second block and is reset to 0 each time it reaches 1.
    /// </summary>
    private float timePlayedTimer;

    [Header("Misc")]
    [NonSerialized] public DateTime currTime; //not saved, gets latest from server every time we check
    /// <summary>
    /// Frame time since Update last called checkTimes; the call fires at 20 seconds.
    /// </summary>
    private float timeCheckTimer;
    /// <summary>
    /// Counts only while tournActive and fires updateTournLeaderboards every 30 seconds.
    /// </summary>
    private float updateTournLeaderboardsTimer;

    /// <summary>
    /// Set once the hard or challenge unlock panel has been shown, so each panel opens only once.
    /// Both flags are saved with the other fields.
    /// </summary>
    public bool hasShowedHardPanel;
    public bool hasShowedChalPanel;

    private void Awake()
    {
        Instance = this;
    }

    private void OnApplicationQuit()
    {
        // Saves through DataManager when the application quits. completedWave calls the same
        // method with false.
        DataManager.Instance.saveData(true);
    }

    public string saveData()
    {
        // JsonUtility writes this component's serializable public fields. Fields marked
        // NonSerialized and the private timers are left out and start fresh each session.
        return JsonUtility.ToJson(this);
    }

    public void loadData(string _loadData)
    {
        // Overwrites only the fields present in the JSON. Fields missing from an older save keep
        // their current inspector or default values.
        JsonUtility.FromJsonOverwrite(_loadData, this);
    }

    //what happens after a wave is completed
    public void completedWave()
    {
        //stats
        statTotalWaves++;
        // Both totals count each call. leadTotalWaves is a delta that is cleared after each
        // successful leaderboard send, while statTotalWaves keeps the lifetime count.
        leadTotalWaves++;

        //starter, pro, epic showing
        if (onWaveNum == 10)
        {
            // Offers appear only on completing wave 10, and each only if that pack is unbought and
            // total play time is under 3, 8 or 24 hours. Update hides each offer once play time
            // passes the same limit.
            if (!Instance.iapStarterPack && Instance.statTimePlayed < (60 * 60 * 3))
            {
                UIManager.Instance.packStarterButton.SetActive(true);
            }

            if (!Instance.iapProPack && Instance.statTimePlayed < (60 * 60 * 8))
            {
                UIManager.Instance.packProButton.SetActive(true);
            }

            if (!Instance.iapEpicPack && Instance.statTimePlayed < (60 * 60 * 24))
            {
                UIManager.Instance.packEpicButton.SetActive(true);
            }
        }

        //2 & 3 star chal checks
        if (m7Num == 3)
        {
            // Only the first of slots 7, 8 and 9 whose type is 3 is updated. Its progress keeps
            // the best wave completed: a value of 40 stays 40 after finishing wave 35 and becomes
            // 41 after wave 41.
            if (onWaveNum > m7CurrVal)
            {
                m7CurrVal = onWaveNum;
            }
        }
        else if (m8Num == 3)
        {
            if (onWaveNum > m8CurrVal)
            {
                m8CurrVal = onWaveNum;
            }
        }
        else if (m9Num == 3)
        {
            if (onWaveNum > m9CurrVal)
            {
                m9CurrVal = onWaveNum;
            }
        }

        //next wave or end game
        leadHighestWave = onWaveNum;

        // A new record pays scrolls and updates the HP snapshot. At this point baseEnemyHp still
        // belongs to the wave just completed, because the wave number and HP rise further down.
        if (onWaveNum > statHighestWave)
        {
            statHighestWave = onWaveNum;

            bool hasEpicBossMaxHp = false;
            // Checked before the snapshot changes, so a full-health epic boss is rescaled to the
            // new maximum while a damaged one keeps its HP. For example, a snapshot of 1000 gives
            // a max of 30000; if epicBossHp is 30000 and the new snapshot is 1500, it becomes
            // 45000. The test is exact double equality with calcEpicBossMaxHp.
            if (epicBossHp == calcEpicBossMaxHp())
            {
                hasEpicBossMaxHp = true;
            }

            baseHpAtHighestWave = baseEnemyHp;

            if (hasEpicBossMaxHp)
            {
                epicBossHp = calcEpicBossMaxHp();
            }

            //highest wave reward
            int bps = 1;
            // Scrolls per new record are 1 plus each wave-scroll card level weighted 1 to 5. For
            // example, cardWaveScrolls1 = 2 and cardWaveScrolls4 = 1 give 1 + 2 + 4 = 7.
            bps += Instance.cardWaveScrolls1;
            bps += Instance.cardWaveScrolls2 * 2;
            bps += Instance.cardWaveScrolls3 * 3;
            bps += Instance.cardWaveScrolls4 * 4;
            bps += Instance.cardWaveScrolls5 * 5;

            resBps += bps;
            UIManager.Instance.updateResourcePanel();
            Instance.statBpsEarned += bps;

            UIManager.Instance.highestWavePanelText.text = "+" + bps.ToString();
            UIManager.Instance.highestWavePanel.SetActive(true);
        }

        //tournament score
        if (tournActive)
		{
            if (tournOnType == 1) //waves
			{
                // The score is 100000 per wave plus what is left of a day after subtracting this
                // run's seconds, and only a better score replaces tournScore. Wave 50 reached in
                // 3600 s gives 5,000,000 + 82,800 = 5,082,800. That beats wave 50 at 7200 s
                // (5,079,200) but loses to wave 51 at any run time under 103,600 s.
                int score = (100000 * onWaveNum) + (86400 - statCurrRunTime);
                if (score > tournScore)
				{
                    tournScore = score;
				}
			}
            else if (tournOnType == 2) //enemies
			{
                tournScore++;
			}
		}

        // Runs before the wave number advances, so missions and achievements are judged on the
        // values the completed wave produced.
        checkMissionCompletion();

        //spawn enemies
        if (onWaveNum == 20000)
        {
            //don't increase number
            EnemyManager.Instance.spawnNewWave();
            // Wave 20000 is a cap: the same wave respawns and the method returns here. The
            // artifact and milestone checks, HP growth, flag resets, unlock panels and the save
            // below are all skipped.
            return;
        }
        else
        {
            // The milestone panel opens on completing waves 50, 100, 150 and so on.
            if (onWaveNum % 50 == 0)
            {
                UIManager.Instance.wave50MilestonePanel.SetActive(true);
            }

            UIManager.Instance.checkForNewArtifact();

            int actualAmount = 1;
            if (UIManager.Instance.bossRushActive)
            {
                // Boss rush jumps to the next multiple of 5: wave 12 takes 3 steps to 15, and wave
                // 15 takes 5 steps to 20. Each step applies one HP growth increment, so HP matches
                // having played every skipped wave.
                actualAmount = 5 - (onWaveNum % 5);
            }

            for (int i = 0; i < actualAmount; i++)
            {
                // Incremented first, so the growth below uses the wave being entered.
                // calcNewEnemyHp applies the same steps over a range of waves, so any change to
                // this loop has to be made there too.
                onWaveNum++;

                //calc new enemy hp growth
                int tier20 = onWaveNum / 20; //0, 1, 2, etc
                int tier50 = 1 + (onWaveNum / 50); //1, 2, 3, etc
                int tier120 = 1 + (onWaveNum / 120); //1, 2, 3, etc
                int tier250 = 1 + (2 * (onWaveNum / 250)); //1, 3, 5, etc
                int tier400 = 1 + (2 * (onWaveNum / 400)); //1, 3, 5, etc
                int tier750 = 1 + (3 * (onWaveNum / 750)); //1, 4, 7, etc
                int tier1000 = 1 + (3 * (onWaveNum / 1000)); //1, 4, 7, etc
                // Below their starting waves these three factors stay 1. From waves 2000, 3500 and
                // 5000 they jump to 2, 3 and 4, then grow by that same amount every 200, 150 and
                // 100 waves. For example, wave 2450 gives tier2000 = 2 + 2 * (450 / 200) = 6.
                int tier2000 = 1; //2, 4, 6, etc
                if (onWaveNum >= 2000)
                {
                    int over2000 = (onWaveNum - 2000);
                    tier2000 = 2 + (2 * (over2000 / 200));
                }
                int tier3500 = 1; //3, 6, 9, etc
                if (onWaveNum >= 3500)
                {
                    int over3500 = (onWaveNum - 3500);
                    tier3500 = 3 + (3 * (over3500 / 150));
                }
                int tier5000 = 1; //4, 8, 12, etc
                if (onWaveNum >= 5000)
                {
                    int over5000 = (onWaveNum - 5000);
                    tier5000 = 4 + (4 * (over5000 / 100));
                }
                // The growth rate is 2 plus the product of all ten factors, computed in float. The
                // /20 factor is 0 below wave 20, so early waves add exactly 2 times the wave
                // number. At wave 60 the factors 3 and 2 with the rest at 1 give 2 + 6 = 8, and
                // the step below adds 8 * 60 = 480 HP.
                float growthRate = 2f + ((float)tier20 * tier50 * tier120 * tier250 * tier400 * tier750 * tier1000 * tier2000 * tier3500 * tier5000);

                //calc new base hp
                double extraAmount = growthRate * onWaveNum;
                // Each step is rounded to a whole number before adding, so an integral baseEnemyHp
                // stays integral.
                extraAmount = Math.Round(extraAmount, 0); //removes long decimals
                baseEnemyHp += extraAmount;
            }
        }

        // These are cleared for the next wave; the early return at wave 20000 leaves them as they
        // were.
        waveAttempted = false;
        movedTower = false;

        //hard mode and chal mode unlock
        if (onWaveNum > 600 && !hasShowedHardPanel)
        {
            // Opens the first time a completed wave takes the player past 600. The flag is saved,
            // so the panel does not open again after a reload.
            UIManager.Instance.hardModePanel.SetActive(true);
            hasShowedHardPanel = true;
        }

        if (onWaveNum > 2500 && !hasShowedChalPanel)
        {
            // The challenge mode panel follows the same one-time rule past wave 2500.
            UIManager.Instance.chalModePanel.SetActive(true);
            hasShowedChalPanel = true;
        }

        // Runs after HP and the wave number are final: it refreshes the boss rush button, spawns
        // the new wave, updates the wave panel and saves.
        UIManager.Instance.updateBossRushButton();
        EnemyManager.Instance.spawnNewWave();
        UIManager.Instance.updateWavePanel();
        DataManager.Instance.saveData(false);
    }

    /// <summary>
    /// Sets the mission and achievement notification icons from current progress. Each chain stops
    /// at the first ready entry, since one is enough to light its icon, and slots 7 to 9 are tested
    /// like the rest. An achievement counts only when its needed value is above 0, since 0 means
    /// maxed. In this class it is called after each wave, from the once-per-second block and from
    /// timed missions.
    /// </summary>
    public void checkMissionCompletion()
    {
        //ignore the 2 & 3 star missions, we got a separate check for them
        bool hasMissionToNotif = false;

        if (m1CurrVal >= m1NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m2CurrVal >= m2NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m3CurrVal >= m3NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m4CurrVal >= m4NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m5CurrVal >= m5NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m6CurrVal >= m6NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m7CurrVal >= m7NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m8CurrVal >= m8NeedVal)
        {
            hasMissionToNotif = true;
        }
        else if (m9CurrVal >= m9NeedVal)
        {
            hasMissionToNotif = true;
        }

        bool hasAchieveToNotif = false;

        // For example, achLvl1 = 2 gives a target of 50, so a best wave of 52 lights the
        // achievement icon. A maxed tier returns 0 and the > 0 test skips it; without that test, 0
        // would match every stat.
        if (statTimePlayed >= Instance.getAchNeededValues(0) && Instance.getAchNeededValues(0) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statHighestWave >= Instance.getAchNeededValues(1) && Instance.getAchNeededValues(1) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statMissionsCompleted >= Instance.getAchNeededValues(2) && Instance.getAchNeededValues(2) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statEnemiesKilled >= Instance.getAchNeededValues(3) && Instance.getAchNeededValues(3) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if ((statMiniBossesKilled + statBossesKilled) >= Instance.getAchNeededValues(4) && Instance.getAchNeededValues(4) > 0)
        {
            // Achievement 4 counts mini bosses and regular bosses together.
            hasAchieveToNotif = true;
        }
        else if (statChestsKilled >= Instance.getAchNeededValues(5) && Instance.getAchNeededValues(5) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statEpicBossesKilled >= Instance.getAchNeededValues(6) && Instance.getAchNeededValues(6) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statOrcHordeKills >= Instance.getAchNeededValues(7) && Instance.getAchNeededValues(7) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statCritHits >= Instance.getAchNeededValues(8) && Instance.getAchNeededValues(8) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statHeroSkillsUsed >= Instance.getAchNeededValues(9) && Instance.getAchNeededValues(9) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statPowerSpellsUsed >= Instance.getAchNeededValues(10) && Instance.getAchNeededValues(10) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statHeroLevels >= Instance.getAchNeededValues(11) && Instance.getAchNeededValues(11) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statHeroTiers >= Instance.getAchNeededValues(12) && Instance.getAchNeededValues(12) > 0)
        {
            hasAchieveToNotif = true;
        }
        else if (statHeroCollections >= Instance.getAchNeededValues(13) && Instance.getAchNeededValues(13) > 0)
        {
            hasAchieveToNotif = true;
        }
        
        // When anything is ready, both outer icons turn on and each inner icon follows its own
        // flag. Otherwise all four icons are turned off, touching only those that are currently
        // active.
        if (hasMissionToNotif || hasAchieveToNotif)
        {
            //we have a notif, turn it on if its off
            UIManager.Instance.uiMissionNotif.SetActive(true);
            UIManager.Instance.menuMissionNotif.SetActive(true);

            if (hasAchieveToNotif)
            {
                UIManager.Instance.innerAchieveNotif.SetActive(true);
            }
            else
            {
                UIManager.Instance.innerAchieveNotif.SetActive(false);
            }

            if (hasMissionToNotif)
            {
                UIManager.Instance.innerMissionNotif.SetActive(true);
            }
            else
            {
                UIManager.Instance.innerMissionNotif.SetActive(false);
            }
        }
        else
        {
            //no notifs, turn off any that are on
            if (UIManager.Instance.uiMissionNotif.activeSelf)
            {
                UIManager.Instance.uiMissionNotif.SetActive(false);
            }
            if (UIManager.Instance.menuMissionNotif.activeSelf)
            {
                UIManager.Instance.menuMissionNotif.SetActive(false);
            }
            if (UIManager.Instance.innerAchieveNotif.activeSelf)
            {
                UIManager.Instance.innerAchieveNotif.SetActive(false);
            }
            if (UIManager.Instance.innerMissionNotif.activeSelf)
            {
                UIManager.Instance.innerMissionNotif.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps an achievement index and its current tier to the stat value needed for the next tier.
    /// Tiers 0 to 6 each have a fixed target that rises with the tier. Any other tier, or an index
    /// outside 0 to 13, returns 0. Time played is in seconds, so tier 2 needs 43200 (12 hours).
    /// </summary>
    public int getAchNeededValues(int achNum)
    {
        //returns the value needed for the next tier of the given achievement, 0 if maxed

        if (achNum == 0) //time played
        {
            if (achLvl0 == 0) //1 hour
            {
                return (60 * 60);
            }
            if (achLvl0 == 1) //6 hours
            {
                return (60 * 60 * 6);
            }
            if (achLvl0 == 2) //12 hours
            {
                return (60 * 60 * 12);
            }
            if (achLvl0 == 3) //24 hours
            {
                return (60 * 60 * 24);
            }
            if (achLvl0 == 4) //48 hours
            {
                return (60 * 60 * 48);
            }
            if (achLvl0 == 5) //72 hours
            {
                return (60 * 60 * 72);
            }
            if (achLvl0 == 6) //96 hours
            {
                return (60 * 60 * 96);
            }

            //there is no tier 7
            return 0;
        }
        else if (achNum == 1) //highest wave
        {
            if (achLvl1 == 0)
            {
                return 15;
            }
            if (achLvl1 == 1)
            {
                return 30;
            }
            if (achLvl1 == 2)
            {
                return 50;
            }
            if (achLvl1 == 3)
            {
                return 80;
            }
            if (achLvl1 == 4)
            {
                return 120;
            }
            if (achLvl1 == 5)
            {
                return 180;
            }
            if (achLvl1 == 6)
            {
                return 250;
            }
            return 0;
        }
        else if (achNum == 2) //missions completed
        {
            if (achLvl2 == 0)
            {
                return 5;
            }
            if (achLvl2 == 1)
            {
                return 15;
            }
            if (achLvl2 == 2)
            {
                return 30;
            }
            if (achLvl2 == 3)
            {
                return 50;
            }
            if (achLvl2 == 4)
            {
                return 75;
            }
            if (achLvl2 == 5)
            {
                return 105;
            }
            if (achLvl2 == 6)
            {
                return 150;
            }
            return 0;
        }
        else if (achNum == 3) //enemies killed
        {
            if (achLvl3 == 0)
            {
                return 200;
            }
            if (achLvl3 == 1)
            {
                return 1000;
            }
            if (achLvl3 == 2)
            {
                return 10000;
            }
            if (achLvl3 == 3)
            {
                return 50000;
            }
            if (achLvl3 == 4)
            {
                return 250000;
            }
            if (achLvl3 == 5)
            {
                return 750000;
            }
            if (achLvl3 == 6)
            {
                return 2500000;
            }
            return 0;
        }
        else if (achNum == 4) //mini and regular bosses killed
        {
            // Bosses (4) and chests (5) use the same seven targets.
            if (achLvl4 == 0)
            {
                return 10;
            }
            if (achLvl4 == 1)
            {
                return 75;
            }
            if (achLvl4 == 2)
            {
                return 250;
            }
            if (achLvl4 == 3)
            {
                return 1000;
            }
            if (achLvl4 == 4)
            {
                return 5000;
            }
            if (achLvl4 == 5)
            {
                return 10000;
            }
            if (achLvl4 == 6)
            {
                return 25000;
            }
            return 0;
        }
        else if (achNum == 5) //chests killed
        {
            if (achLvl5 == 0)
            {
                return 10;
            }
            if (achLvl5 == 1)
            {
                return 75;
            }
            if (achLvl5 == 2)
            {
                return 250;
            }
            if (achLvl5 == 3)
            {
                return 1000;
            }
            if (achLvl5 == 4)
            {
                return 5000;
            }
            if (achLvl5 == 5)
            {
                return 10000;
            }
            if (achLvl5 == 6)
            {
                return 25000;
            }
            return 0;
        }
        else if (achNum == 6) //epic bosses killed
        {
            // Epic bosses (6) and hero tiers (12) share one table of targets, and orc horde kills
            // (7) and hero skills used (9) share another.
            if (achLvl6 == 0)
            {
                return 1;
            }
            if (achLvl6 == 1)
            {
                return 3;
            }
            if (achLvl6 == 2)
            {
                return 8;
            }
            if (achLvl6 == 3)
            {
                return 15;
            }
            if (achLvl6 == 4)
            {
                return 25;
            }
            if (achLvl6 == 5)
            {
                return 45;
            }
            if (achLvl6 == 6)
            {
                return 75;
            }
            return 0;
        }
        else if (achNum == 7) //orc horde killed
        {
            if (achLvl7 == 0)
            {
                return 100;
            }
            if (achLvl7 == 1)
            {
                return 500;
            }
            if (achLvl7 == 2)
            {
                return 1500;
            }
            if (achLvl7 == 3)
            {
                return 5000;
            }
            if (achLvl7 == 4)
            {
                return 10000;
            }
            if (achLvl7 == 5)
            {
                return 20000;
            }
            if (achLvl7 == 6)
            {
                return 50000;
            }
            return 0;
        }
        else if (achNum == 8) //crits hits
        {
            if (achLvl8 == 0)
            {
                return 250;
            }
            if (achLvl8 == 1)
            {
                return 1000;
            }
            if (achLvl8 == 2)
            {
                return 10000;
            }
            if (achLvl8 == 3)
            {
                return 50000;
            }
            if (achLvl8 == 4)
            {
                return 250000;
            }
            if (achLvl8 == 5)
            {
                return 750000;
            }
            if (achLvl8 == 6)
            {
                return 2500000;
            }
            return 0;
        }
        else if (achNum == 9) //hero skills used
        {
            if (achLvl9 == 0)
            {
                return 100;
            }
            if (achLvl9 == 1)
            {
                return 500;
            }
            if (achLvl9 == 2)
            {
                return 1500;
            }
            if (achLvl9 == 3)
            {
                return 5000;
            }
            if (achLvl9 == 4)
            {
                return 10000;
            }
            if (achLvl9 == 5)
            {
                return 20000;
            }
            if (achLvl9 == 6)
            {
                return 50000;
            }
            return 0;
        }
        else if (achNum == 10) //power spells used
        {
            if (achLvl10 == 0)
            {
                return 5;
            }
            if (achLvl10 == 1)
            {
                return 20;
            }
            if (achLvl10 == 2)
            {
                return 50;
            }
            if (achLvl10 == 3)
            {
                return 100;
            }
            if (achLvl10 == 4)
            {
                return 250;
            }
            if (achLvl10 == 5)
            {
                return 500;
            }
            if (achLvl10 == 6)
            {
                return 1000;
            }
            return 0;
        }
        else if (achNum == 11) //hero lvl ups
        {
            if (achLvl11 == 0)
            {
                return 50;
            }
            if (achLvl11 == 1)
            {
                return 250;
            }
            if (achLvl11 == 2)
            {
                return 750;
            }
            if (achLvl11 == 3)
            {
                return 2000;
            }
            if (achLvl11 == 4)
            {
                return 5000;
            }
            if (achLvl11 == 5)
            {
                return 10000;
            }
            if (achLvl11 == 6)
            {
                return 25000;
            }
            return 0;
        }
        else if (achNum == 12) //hero tiers
        {
            if (achLvl12 == 0)
            {
                return 1;
            }
            if (achLvl12 == 1)
            {
                return 3;
            }
            if (achLvl12 == 2)
            {
                return 8;
            }
            if (achLvl12 == 3)
            {
                return 15;
            }
            if (achLvl12 == 4)
            {
                return 25;
            }
            if (achLvl12 == 5)
            {
                return 45;
            }
            if (achLvl12 == 6)
            {
                return 75;
            }
            return 0;
        }
        else if (achNum == 13) //hero collections
        {
            if (achLvl13 == 0)
            {
                return 1;
            }
            if (achLvl13 == 1)
            {
                return 3;
            }
            if (achLvl13 == 2)
            {
                return 6;
            }
            if (achLvl13 == 3)
            {
                return 10;
            }
            if (achLvl13 == 4)
            {
                return 16;
            }
            if (achLvl13 == 5)
            {
                return 24;
            }
            if (achLvl13 == 6)
            {
                return 35;
            }

            //there is no tier 7
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// Epic boss full HP is 30 times the base HP recorded at the highest completed wave, so it
    /// grows only when a new record is set. A snapshot of 2000 gives 60000.
    /// </summary>
    public double calcEpicBossMaxHp()
    {
        return baseHpAtHighestWave * 30;
    }

    /// <summary>
    /// Returns startHp plus one growth step for each wave from startWave to endWave inclusive,
    /// using the same factors and rounding as completedWave. Passing the first wave not yet counted
    /// as startWave gives the base HP on reaching endWave. If startWave is above endWave the loop
    /// is skipped and startHp comes back unchanged. With startHp 100 and waves 1 to 3, the steps
    /// add 2, 4 and 6, giving 112.
    /// </summary>
    public double calcNewEnemyHp(double startHp, int startWave, int endWave)
    {
        double newHp = startHp;

        for (int i = startWave; i <= endWave; i++)
        {
            //calc new enemy hp growth
            int tier20 = i / 20; //0, 1, 2, etc
            int tier50 = 1 + (i / 50); //1, 2, 3, etc
            int tier120 = 1 + (i / 120); //1, 2, 3, etc
            int tier250 = 1 + (2 * (i / 250)); //1, 3, 5, etc
            int tier400 = 1 + (2 * (i / 400)); //1, 3, 5, etc
            int tier750 = 1 + (3 * (i / 750)); //1, 4, 7, etc
            int tier1000 = 1 + (3 * (i / 1000)); //1, 4, 7, etc
            int tier2000 = 1; //2, 4, 6, etc
            if (i >= 2000)
            {
                int over2000 = (i - 2000);
                tier2000 = 2 + (2 * (over2000 / 200));
            }
            int tier3500 = 1; //3, 6, 9, etc
            if (i >= 3500)
            {
                int over3500 = (i - 3500);
                tier3500 = 3 + (3 * (over3500 / 150));
            }
            int tier5000 = 1; //4, 8, 12, etc
            if (i >= 5000)
            {
                int over5000 = (i - 5000);
                tier5000 = 4 + (4 * (over5000 / 100));
            }
            float growthRate = 2f + ((float)tier20 * tier50 * tier120 * tier250 * tier400 * tier750 * tier1000 * tier2000 * tier3500 * tier5000);

            //calc new base hp
            double extraAmount = growthRate * i;
            extraAmount = Math.Round(extraAmount, 0); //removes long decimals
            newHp += extraAmount;
        }

        return newHp;
    }

	/// <summary>
	/// Pushes eight statistics to PlayFab in one request unless the player is auto-banned. Update
	/// calls it every 60 seconds while connected. The send is asynchronous, and the counters are
	/// zeroed only in its success callback.
	/// </summary>
	public void updateLeaderboards()
	{
		if (isAutoBanned)
		{
			return;
		}

        //create new
        var requestStats = new UpdatePlayerStatisticsRequest();

        //create list
        List<StatisticUpdate> wAllStats = new List<StatisticUpdate>();

        //make push value
        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Highest Wave", // Name of the statistic.
            Value = leadHighestWave
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Total Waves", // Name of the statistic.
            Value = leadTotalWaves
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Enemies Killed", // Name of the statistic.
            Value = leadEnemiesKilled
        });

        // Total money spent is sent from the running stat rather than as a delta, and this method
        // does not reset it.
        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Money Spent (Total)", // Name of the statistic.
            Value = statMoneySpent
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Money Spent (Daily)", // Name of the statistic.
            Value = leadMoneyDaily
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Challenge Map Kills", // Name of the statistic.
            Value = leadChalMapKills
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Epic Boss Kills", // Name of the statistic.
            Value = leadEpicBossKills
        });

        wAllStats.Add(new StatisticUpdate()
        {
            StatisticName = "Orc Horde Kills", // Name of the statistic.
            Value = leadOrcHordeKills
        });
        
		//attach list
		requestStats.Statistics = wAllStats;

		//send to playfab
		PlayFabClientAPI.UpdatePlayerStatistics(requestStats, result => {
			Debug.Log("successfully updated leaderboards");

			// Deltas are cleared only on success, so after a failed send they are included in the
			// next one. leadHighestWave is not cleared and is sent again every time.
			leadTotalWaves = 0;
			leadEnemiesKilled = 0;
			leadChalMapKills = 0;
			leadEpicBossKills = 0;
			leadOrcHordeKills = 0;
			leadMoneyDaily = 0;

		}, error => {
			// Nothing is retried here; the next timed call sends the accumulated values.
			Debug.Log("failed to update leaderboards");
		});
	}

	/// <summary>
	/// Sends the tournament score to a statistic whose name carries the bracket, so bracket 2
	/// writes to Tourn B2 and bracket 0 writes to Tourn B0. Auto-banned players send 0 instead of
	/// their score. Update calls it every 30 seconds while a tournament is active, and both results
	/// and errors are ignored.
	/// </summary>
	public void updateTournLeaderboards()
	{
		//create new
		string tournName = "Tourn B" + tournBracket.ToString();

		int tournCpy = tournScore;
		if (Instance.isAutoBanned == true)
		{
            tournCpy = 0;
		}

		var requestStats = new UpdatePlayerStatisticsRequest();

		//create list
		List<StatisticUpdate> wAllStats = new List<StatisticUpdate>();

		//make push value
		wAllStats.Add(new StatisticUpdate()
		{
			StatisticName = tournName, // Name of the statistic.
			Value = tournCpy
		});

		//attach list
		requestStats.Statistics = wAllStats;

		//send to playfab
		PlayFabClientAPI.UpdatePlayerStatistics(requestStats, result => { }, error => { });
	}

	/// <summary>
	/// Runs the auto-ban check first. If connected, it fetches PlayFab server time and, in the
	/// callback, seeds first-run timestamps, pays offline gold and refreshes the daily, challenge
	/// map and epic boss buttons. It then fetches title data to set the tournament state. If not
	/// connected, or if the time request fails, it starts a new login and greys out the
	/// server-timed entries.
	/// </summary>
	public void checkTimes()
	{
        //auto-ban impossible stat values
        if (statHighestWave > 20000 || leadMoneyDaily > (400 * 2) || (statTimePlayed < (60 * 60 * 24) && (resBps >= 90000 || resGems >= 90000)))
        {
            // Ban triggers are a best wave above the 20000 cap, more than 800 daily money spent,
            // or at least 90000 scrolls or gems with under 24 hours played. For example, 95000
            // gems at 10 hours played sets the flag, while the same amount at 30 hours does not.
            isAutoBanned = true;
        }

        if (isAutoBanned)
        {
            // Clearing the connection flag stops Update from calling checkTimes and the
            // leaderboard sends, since all of them are gated on isConnectedPlayfab.
            LoginManager.Instance.isConnectedPlayfab = false;
            return;
        }

        //daily current time
        if (LoginManager.Instance.isConnectedPlayfab)
		{
			var requestStats = new GetTimeRequest();
			PlayFabClientAPI.GetTime(requestStats, result => {
				// Every server-timed check below works from this one timestamp in currTime, so the
				// device clock does not affect them.
				LoginManager.Instance.isConnectedPlayfab = true;

				//get latest server time
				currTime = result.Time;
				Debug.Log("server time: " + currTime);

				//set start last play time so offline gold knows how much to give
				if (lastPlayTime == string.Empty)
				{
					// First-run seeds: empty strings get starting values from server time so the
					// parsing below has a date to read. As a result, the first run pays no offline
					// gold.
					lastPlayTime = currTime.ToString();
				}

				//set start daily play time
				if (dailyPlayNextTime == string.Empty)
				{
					// Next midnight after now, so daily play first becomes available the following
					// day.
					dailyPlayNextTime = currTime.AddDays(1).Date.ToString();
				}

				//set start epic boss time
				if (epicBossNextTime == string.Empty)
				{
					// Seeded to now, so the epic boss is ready at once.
					epicBossNextTime = currTime.ToString();
				}

				//set start tournament time
				if (tournLastDate == string.Empty)
				{
					// Five days back with the reward marked as claimed, so a new player has no
					// Claim! state and a last date earlier than any current tournament date.
					tournLastDate = currTime.AddDays(-5).Date.ToString();
					tournClaimedReward = true;
				}

				//set start challenge map time
				if (challengeMapNextDate == string.Empty)
				{
					challengeMapNextDate = currTime.Date.ToString();
				}

				//check near time last time played
				DateTime lastTime = Convert.ToDateTime(lastPlayTime);
				// Seconds since the previous successful check. Because this runs every 20 seconds
				// during play, gaps of 300 or more come from time away or a lost connection; a
				// last time of 10:00:00 and a current time of 10:07:00 give 420 and pay out.
				// lastPlayTime is then moved to now so the same gap is not paid twice.
				int offlineTime = (int)((currTime - lastTime).TotalSeconds);
				Debug.Log("offline time = " + offlineTime.ToString("n0"));
				if (offlineTime >= 300)
				{
					UIManager.Instance.doOfflineGold(offlineTime); //pays out offline gold
				}
				lastPlayTime = currTime.ToString();

				//check daily next time
				DateTime dnextTime = Convert.ToDateTime(dailyPlayNextTime);
				// This only turns the button on; notConnectedUiAdjustments turns it off when the
				// server cannot be reached.
				if (currTime >= dnextTime)
				{
					UIManager.Instance.dailyPlayButton.SetActive(true);
				}

				//check challenge map time
				if (statHighestWave >= 80)
				{
					// The challenge map needs a best wave of 80. It compares dates only, so it
					// opens at server midnight of the stored date, and while waiting the text
					// shows the hours and minutes of the remaining span.
					DateTime cnextTime = Convert.ToDateTime(challengeMapNextDate);
					if (currTime.Date >= cnextTime.Date)
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhite;
						UIManager.Instance.challengeMapText.color = UIManager.colorYellow;
						UIManager.Instance.challengeMapText.text = "Play!";
					}
					else
					{
						UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
						UIManager.Instance.challengeMapText.color = UIManager.colorWhite;

						int totalSecs = (int)(cnextTime - currTime).TotalSeconds;
						var span = TimeSpan.FromSeconds(totalSecs);
						UIManager.Instance.challengeMapText.text = string.Format("{0:D1}h {1:D1}m", span.Hours, span.Minutes);
					}
				}
				else
				{
					UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
					UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
					UIManager.Instance.challengeMapText.text = "N/A";
				}

				//check epic boss time
				if (statHighestWave >= 25)
				{
					// The epic boss needs a best wave of 25. It opens once the stored time is
					// reached or passed, comparing full times rather than dates.
					DateTime enextTime = Convert.ToDateTime(epicBossNextTime);
					int totalSecs = (int)(enextTime - currTime).TotalSeconds;
					if (totalSecs <= 0)
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhite;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhite;
						UIManager.Instance.epicBossText.color = UIManager.colorYellow;
						UIManager.Instance.epicBossText.text = "Play!";
					}
					else
					{
						UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
						UIManager.Instance.epicBossText.color = UIManager.colorWhite;

						var span = TimeSpan.FromSeconds(totalSecs);
						UIManager.Instance.epicBossText.text = string.Format("{0:D1}h {1:D1}m", span.Hours, span.Minutes);
					}
				}
				else
				{
					UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
					UIManager.Instance.epicBossText.color = UIManager.colorWhite;
					UIManager.Instance.epicBossText.text = "N/A";
				}

				//get tournament data
				var request = new GetTitleDataRequest();
				// Title data is fetched only after server time arrives, so the tournament logic
				// can use currTime. Keys other than the three below are ignored, and int.Parse
				// throws on a non-numeric TournamentType or OnVersionNum.
				PlayFabClientAPI.GetTitleData(request, result2 => {

					//set remote title data to our local values
					foreach (KeyValuePair<string, string> entry in result2.Data)
					{
						if (entry.Key == "TournamentDate")
						{
							Instance.tournOnDate = entry.Value;
						}

						if (entry.Key == "TournamentType")
                        {
							Instance.tournOnType = int.Parse(entry.Value);
                        }

						if (entry.Key == "OnVersionNum")
                        {
							// The server value is compared with a fixed local number 1, so any
							// higher server value opens the force-update panel.
							int ourNum = 1;
							int serverNum = int.Parse(entry.Value);
							if (serverNum > ourNum)
                            {
								UIManager.Instance.forceUpdatePanel.SetActive(true);
                            }
                        }
					}

					//this is slightly confusing... tournOnDate is the server's time
					//for the next tournament... eg Sunday 12.00AM and Wednesday 12.00AM
					//so tournLastDate is the last time we joined a tournament
					//so comparing these, we can tell if we're currently on a tournament
					//(like Sunday or Wednesday) and we can also tell if we already
					//played the tourn for the day.
					DateTime serverTime = currTime;
					// Both dates are parsed from strings. If the loop above found no
					// TournamentDate key, tournOnDate stays null and Convert.ToDateTime returns
					// DateTime.MinValue.
					DateTime lastTimeTourn = Convert.ToDateTime(tournLastDate);
					DateTime currTimeTourn = Convert.ToDateTime(tournOnDate);
					// On a Sunday or Wednesday by server date there are three cases. A last join
					// before the tournament date means not joined yet: Play!, status 1. A last
					// join on that date means joined, so the score counts and the text shows time
					// to midnight: status 2. Otherwise it waits: status 4.
					if (currTime.DayOfWeek == (DayOfWeek)day1 || currTime.DayOfWeek == (DayOfWeek)day2)
					{
						if (lastTimeTourn.Date < currTimeTourn.Date && serverTime.Date == currTimeTourn.Date)
						{
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorYellow;
							UIManager.Instance.tournamentText.text = "Play!";
							tournActive = false;

							UIManager.Instance.tournamentNotif.SetActive(true);

							tournStatus = 1;
						}
						else if (lastTimeTourn.Date == currTimeTourn.Date && serverTime.Date == currTimeTourn.Date)
						{
							// Time left until the next server midnight; at 21:30 the text reads 2h
							// 30m.
							int totalSecs = (int)(currTime.AddDays(1).Date - currTime).TotalSeconds;
							var span = TimeSpan.FromSeconds(totalSecs);

							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorGreen;
							UIManager.Instance.tournamentText.text = string.Format("{0:D1}h {1:D1}m", span.Hours, span.Minutes);
							// In this class, this is the only place tournActive becomes true,
							// which starts tournament scoring and the 30-second sends.
							tournActive = true;

							UIManager.Instance.tournamentNotif.SetActive(false);

							tournStatus = 2;
						}
						else
						{
							UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
							UIManager.Instance.tournamentText.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.text = "N/A";
							tournActive = false;

							UIManager.Instance.tournamentNotif.SetActive(false);

							tournStatus = 4;
						}
					}
					else //not a tournament day
					{
						// On other days there are two cases. A tournament joined on the latest
						// tournament date with the reward still unclaimed shows Claim!, status 3.
						// Otherwise a countdown to the next tournament day is shown.
						if (!tournClaimedReward && lastTimeTourn.Date == currTimeTourn.Date)
						{
							UIManager.Instance.tournamentImage.color = UIManager.colorWhite;
							UIManager.Instance.tournamentText.color = UIManager.colorYellow;
							UIManager.Instance.tournamentText.text = "Claim!";
							tournActive = false;

							UIManager.Instance.tournamentNotif.SetActive(true);

							tournStatus = 3;
						}
						else
						{
							//find out how much longer until we turn on
							UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
							UIManager.Instance.tournamentText.color = UIManager.colorWhite;

							int timeDiff = 0;
							int daysToAdd = 0;
							// Monday and Tuesday count days to Wednesday (3 minus the day), and
							// Thursday to Saturday count days to the following Sunday (7 minus the
							// day). Friday 18:00 gives 2 days to Sunday midnight, which is 30
							// hours, shown as 1d 6h. Tuesday 20:00 gives 1 day, which is 4 hours,
							// shown as 4h 0m.
							if ((int)currTime.DayOfWeek < (int)DayOfWeek.Wednesday)
							{
								daysToAdd = ((int)DayOfWeek.Wednesday - (int)currTime.DayOfWeek);
							}
							else if ((int)currTime.DayOfWeek < 7)
							{
								daysToAdd = (7 - (int)currTime.DayOfWeek);
							}
							DateTime nextTournDate = currTime.AddDays(daysToAdd).Date;
							timeDiff = (int)(nextTournDate - currTime).TotalSeconds;
							var span = TimeSpan.FromSeconds(timeDiff);

							//make the number look nice
							if (timeDiff >= 86400)
							{
								UIManager.Instance.tournamentText.text = string.Format("{0:D1}d {1:D1}h", span.Days, span.Hours);
							}
							else
							{
								UIManager.Instance.tournamentText.text = string.Format("{0:D1}h {1:D1}m", span.Hours, span.Minutes);
							}

							tournActive = false;
							UIManager.Instance.tournamentNotif.SetActive(false);
							tournStatus = 4;
						}
					}
				}, error2 => {
					Debug.Log("error getting tournament data");
					Debug.Log(error2);

					// When title data fails, the tournament is shown as unavailable and
					// tournActive is cleared. Score updates and tournament sends then stop until a
					// later check succeeds.
					UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
					UIManager.Instance.tournamentText.color = UIManager.colorWhite;
					UIManager.Instance.tournamentText.text = "N/A";
					tournActive = false;
					UIManager.Instance.tournamentNotif.SetActive(false);
					tournStatus = 4;
				});
			}, error => {
				Debug.Log("failed to get server time... reconnecting...");
				Debug.Log(error);
				// A failed time request is treated as a lost connection: the flag is cleared and
				// login is retried. While the flag is false, Update does not call checkTimes or
				// the leaderboard sends.
				LoginManager.Instance.isConnectedPlayfab = false;
				LoginManager.Instance.loginToPlayFab();

				notConnectedUiAdjustments();
			});
		}
		else
		{
			Debug.Log("not connected to server... reconnecting...");
			// Not connected: asks LoginManager to log in again and greys out the server-timed
			// entries. checkTimes is not reached again from Update until the connection flag is
			// set back.
			LoginManager.Instance.loginToPlayFab();

			notConnectedUiAdjustments();
		}
	}

    /// <summary>
    /// Puts every server-timed feature in its unavailable look: it hides daily play, greys the
    /// challenge map, epic boss and tournament entries with N/A, and sets tournStatus to 5. It
    /// leaves tournActive unchanged.
    /// </summary>
    public void notConnectedUiAdjustments()
    {
		UIManager.Instance.dailyPlayButton.SetActive(false);

		UIManager.Instance.challengeMapImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapImage2.color = UIManager.colorWhiteFaded;
		UIManager.Instance.challengeMapText.color = UIManager.colorWhite;
		UIManager.Instance.challengeMapText.text = "N/A";

		UIManager.Instance.epicBossImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossImage1.color = UIManager.colorWhiteFaded;
		UIManager.Instance.epicBossText.color = UIManager.colorWhite;
		UIManager.Instance.epicBossText.text = "N/A";

		UIManager.Instance.tournamentImage.color = UIManager.colorWhiteFaded;
		UIManager.Instance.tournamentText.color = UIManager.colorWhite;
		UIManager.Instance.tournamentText.text = "N/A";
		tournStatus = 5;
	}

	/// <summary>
	/// Runs once the game scene has loaded. While connected, server work runs on frame-time timers.
	/// A once-per-second block runs even while paused. Skill timers run only when the game is
	/// neither paused nor showing the defeat panel, and they are scaled by game speed.
	/// </summary>
	void Update()
    {
        if (!SceneLoadManager.Instance.gameIsLoaded)
        {
            return;
        }

        // Speed-scaled frame time is used only for skills. Play time, server timers and horde
        // timers use unscaled time, so the 20-, 30- and 60-second intervals hold at any game
        // speed.
        float speedDeltaTime = Time.deltaTime * settings2xSpeed;

        //connect and time debug stuff
        if (LoginManager.Instance.isConnectedPlayfab)
        {
            timeCheckTimer += Time.deltaTime;
            if (timeCheckTimer >= 20)
            {
                timeCheckTimer = 0;
                checkTimes();
            }

            updateLeaderboardsTimer += Time.deltaTime;
            if (updateLeaderboardsTimer >= 60)
            {
                updateLeaderboardsTimer = 0;
                updateLeaderboards();
            }

            if (tournActive)
			{
				updateTournLeaderboardsTimer += Time.deltaTime;
				if (updateTournLeaderboardsTimer >= 30)
				{
					updateTournLeaderboardsTimer = 0;
					updateTournLeaderboards();
				}
			}
        }

        //every 1 second
        timePlayedTimer += Time.deltaTime;
        if (timePlayedTimer >= 1)
        {
            timePlayedTimer = 0;
            // Counts real seconds even on the menu, because the pause check comes after this
            // block.
            statTimePlayed += 1;

            //current run time
            statCurrRunTime += 1;

            //update achievement notif
            if (statTimePlayed >= getAchNeededValues(0))
            {
                // Once time played is maxed its needed value is 0, so this condition always holds
                // and checkMissionCompletion runs every second from then on.
                checkMissionCompletion();
            }

            //2x speed countdown
            if (iap2xSpeedTemp > 0)
            {
                // On reaching 0 this resets speed to 1.15 only when the permanent 2x speed
                // purchase is not owned, and it hides the boost icon either way.
                iap2xSpeedTemp -= 1;
                if (iap2xSpeedTemp <= 0)
                {
                    if (!iap2xGameSpeed)
                    {
                        settings2xSpeed = 1.15f; //reset speed
                    }
                    UIManager.Instance.videoAdSpeedIcon.SetActive(false);
                }
            }

            //iap starter pack time remove
            if (statTimePlayed >= (60 * 60 * 3) && UIManager.Instance.packStarterButton.activeSelf == true)
            {
                // Checked every second, so an offer shown at wave 10 disappears as soon as its
                // play-time window closes.
                UIManager.Instance.packStarterButton.SetActive(false);
            }

            //iap pro pack time remove
            if (statTimePlayed >= (60 * 60 * 8) && UIManager.Instance.packProButton.activeSelf == true)
            {
                UIManager.Instance.packProButton.SetActive(false);
            }

            //iap epic pack time remove
            if (statTimePlayed >= (60 * 60 * 24) && UIManager.Instance.packEpicButton.activeSelf == true)
            {
                UIManager.Instance.packEpicButton.SetActive(false);
            }

            //mission timer checks
            if (Instance.m4Num == 1) //play 2 minutes without restarting the game
            {
                // Only the first of slots 4, 5 and 6 whose type is 1 gains a second per tick.
                // Progress counts seconds, so a target of 120 completes after two minutes.
                Instance.m4CurrVal++;
                Instance.checkMissionCompletion();
            }
            else if (Instance.m5Num == 1) //play 5 minutes without restarting the game
            {
                Instance.m5CurrVal++;
                Instance.checkMissionCompletion();
            }
            else if (Instance.m6Num == 1) //play 15 minutes without restarting the game
            {
                Instance.m6CurrVal++;
                Instance.checkMissionCompletion();
            }

            //orc horde timer until start
            if (!UIManager.Instance.gameIsPaused && DataManager.Instance.onTutNum >= 99) //make sure we didn't just tween off/on
            {
                // Requires the game to be unpaused and the tutorial number to be 99 or more. A
                // running horde counts down first, and only after it ends does the wait count
                // down; at 0 the button shows Play!.
                if (orcHordeActiveTime > 0)
                {
                    orcHordeActiveTime -= 1;

                    UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
                    UIManager.Instance.orcHordeText.color = UIManager.colorGreen;
                    UIManager.Instance.orcHordeText.text = orcHordeActiveTime.ToString("n0") + "s";
                }
                else
                {
                    if (orcHordeNextTime <= 0)
                    {
                        UIManager.Instance.orcHordeImage.color = UIManager.colorWhite;
                        UIManager.Instance.orcHordeText.color = UIManager.colorYellow;
                        UIManager.Instance.orcHordeText.text = "Play!";
                    }
                    else
                    {
                        orcHordeNextTime -= 1;

                        UIManager.Instance.orcHordeImage.color = UIManager.colorWhiteFaded;
                        UIManager.Instance.orcHordeText.color = UIManager.colorWhite;

                        var span = TimeSpan.FromSeconds(orcHordeNextTime);
                        UIManager.Instance.orcHordeText.text = string.Format("{0:D1}m {1:D1}s", span.Minutes, span.Seconds);
                    }
                }
            }
        }

        // if we're on the menu, then return before doing any updates
        if (UIManager.Instance.gameIsPaused)
        {
            // The skill timers below stop on the menu and while the defeat panel is shown, so
            // neither effects nor cooldowns advance there.
            return;
        }

        //if defeated, return before doing any updates
        if (UIManager.Instance.defeatPanel.activeSelf)
        {
            return;
        }

        //update skills if they're active
        if (skillActive1 > 0)
        {
            // Skill 1 runs its 2-second effect first, with the yellow bar showing time left over
            // 2. When the effect ends the grey bar appears, and on later frames the 180-second
            // cooldown counts down. At 0 the button is re-enabled and the grey bar and time text
            // are hidden. Both values are clamped to 0, so the next frame takes neither branch.
            skillActive1 -= speedDeltaTime; //status = active duration

            UIManager.Instance.skillFillYellow1.fillAmount = skillActive1 / 2;
            UIManager.Instance.skillTimeText1.text = skillActive1.ToString("f0");

            if (skillActive1 <= 0)
            {
                skillActive1 = 0;
                UIManager.Instance.skillFillYellow1.gameObject.SetActive(false);
                UIManager.Instance.skillFillGrey1.gameObject.SetActive(true);
            }
        }
        else if (skillCooldown1 > 0)
        {
            skillCooldown1 -= speedDeltaTime; //status = cd until active again

            UIManager.Instance.skillFillGrey1.fillAmount = skillCooldown1 / 180;
            UIManager.Instance.skillTimeText1.text = skillCooldown1.ToString("f0");

            if (skillCooldown1 <= 0)
            {
                skillCooldown1 = 0;
                UIManager.Instance.skillButton1.enabled = true;
                UIManager.Instance.skillFillGrey1.gameObject.SetActive(false);
                UIManager.Instance.skillTimeText1.gameObject.SetActive(false);
            }
        }

        if (skillActive2 > 0)
        {
            // Skills 2 to 4 follow the same pattern with a 240-second cooldown; skills 2 and 4
            // have a 15-second effect, skill 3 a 2-second one.
            skillActive2 -= speedDeltaTime; //status = active duration

            UIManager.Instance.skillFillYellow2.fillAmount = skillActive2 / 15;
            UIManager.Instance.skillTimeText2.text = skillActive2.ToString("f0");

            if (skillActive2 <= 0)
            {
                skillActive2 = 0;
                UIManager.Instance.skillFillYellow2.gameObject.SetActive(false);
                UIManager.Instance.skillFillGrey2.gameObject.SetActive(true);
            }
        }
        else if (skillCooldown2 > 0)
        {
            skillCooldown2 -= speedDeltaTime; //status = cd until active again

            UIManager.Instance.skillFillGrey2.fillAmount = skillCooldown2 / 240;
            UIManager.Instance.skillTimeText2.text = skillCooldown2.ToString("f0");

            if (skillCooldown2 <= 0)
            {
                skillCooldown2 = 0;
                UIManager.Instance.skillButton2.enabled = true;
                UIManager.Instance.skillFillGrey2.gameObject.SetActive(false);
                UIManager.Instance.skillTimeText2.gameObject.SetActive(false);
            }
        }

        if (skillActive3 > 0)
        {
            skillActive3 -= speedDeltaTime; //status = active duration

            UIManager.Instance.skillFillYellow3.fillAmount = skillActive3 / 2;
            UIManager.Instance.skillTimeText3.text = skillActive3.ToString("f0");

            if (skillActive3 <= 0)
            {
                skillActive3 = 0;
                UIManager.Instance.skillFillYellow3.gameObject.SetActive(false);
                UIManager.Instance.skillFillGrey3.gameObject.SetActive(true);
            }
        }
        else if (skillCooldown3 > 0)
        {
            skillCooldown3 -= speedDeltaTime; //status = cd until active again

            UIManager.Instance.skillFillGrey3.fillAmount = skillCooldown3 / 240;
            UIManager.Instance.skillTimeText3.text = skillCooldown3.ToString("f0");

            if (skillCooldown3 <= 0)
            {
                skillCooldown3 = 0;
                UIManager.Instance.skillButton3.enabled = true;
                UIManager.Instance.skillFillGrey3.gameObject.SetActive(false);
                UIManager.Instance.skillTimeText3.gameObject.SetActive(false);
            }
        }

        if (skillActive4 > 0)
        {
            skillActive4 -= speedDeltaTime; //status = active duration

            UIManager.Instance.skillFillYellow4.fillAmount = skillActive4 / 15;
            UIManager.Instance.skillTimeText4.text = skillActive4.ToString("f0");

            if (skillActive4 <= 0)
            {
                skillActive4 = 0;
                UIManager.Instance.skillFillYellow4.gameObject.SetActive(false);
                UIManager.Instance.skillFillGrey4.gameObject.SetActive(true);
            }
        }
        else if (skillCooldown4 > 0)
        {
            skillCooldown4 -= speedDeltaTime; //status = cd until active again

            UIManager.Instance.skillFillGrey4.fillAmount = skillCooldown4 / 240;
            UIManager.Instance.skillTimeText4.text = skillCooldown4.ToString("f0");

            if (skillCooldown4 <= 0)
            {
                skillCooldown4 = 0;
                UIManager.Instance.skillButton4.enabled = true;
                UIManager.Instance.skillFillGrey4.gameObject.SetActive(false);
                UIManager.Instance.skillTimeText4.gameObject.SetActive(false);
            }
        }

        if (skillActive5 > 0)
        {
            //need to calc active amount b4 update
            float maxActive = 3 + ((Instance.resLvlSkill5 - 1) * 0.25f);

            // Skill 5's full duration grows with research: 3 seconds at level 1 plus 0.25 per
            // extra level, so level 5 gives 4 seconds. Its yellow bar is scaled by that value
            // instead of a constant, and its cooldown bar uses 300 seconds.
            skillActive5 -= speedDeltaTime; //status = active duration

            UIManager.Instance.skillFillYellow5.fillAmount = skillActive5 / maxActive;
            UIManager.Instance.skillTimeText5.text = skillActive5.ToString("f0");

            if (skillActive5 <= 0)
            {
                skillActive5 = 0;
                UIManager.Instance.skillFillYellow5.gameObject.SetActive(false);
                UIManager.Instance.skillFillGrey5.gameObject.SetActive(true);
            }
        }
        else if (skillCooldown5 > 0)
        {
            skillCooldown5 -= speedDeltaTime; //status = cd until active again

            UIManager.Instance.skillFillGrey5.fillAmount = skillCooldown5 / 300;
            UIManager.Instance.skillTimeText5.text = skillCooldown5.ToString("f0");

            if (skillCooldown5 <= 0)
            {
                skillCooldown5 = 0;
                UIManager.Instance.skillButton5.enabled = true;
                UIManager.Instance.skillFillGrey5.gameObject.SetActive(false);
                UIManager.Instance.skillTimeText5.gameObject.SetActive(false);
            }
        }
    }
}
