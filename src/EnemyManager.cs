/*
 * Spawns each wave's enemies from enemyPrefab under enemiesParent and keeps the live ones in
 * listCurrEnemies. Enemy removes itself from the list when it dies or leaks, and the last death
 * of a wave calls GameManager.completedWave, which calls spawnNewWave for the next one. A restart
 * clears the board and sets needNewWave, which Update answers with a fresh wave. While an orc
 * horde is active, or a started challenge map is playing, one more enemy of that kind enters
 * every eventSpacing seconds of game time. One enemy of every wave numbered 3, 13, 23, ... is a
 * chest mimic, and the epic boss panel's Play button sends the epic boss down the path.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;

    [Header("Enemies")]
    public GameObject enemyPrefab;
    public Transform enemiesParent;
    public List<Enemy> listCurrEnemies = new List<Enemy>();
    public bool needNewWave;
    /// <summary>Seconds between two enemies of a wave entering the path.</summary>
    public float spawnSpacing = 0.5f;
    /// <summary>Seconds between two orcs of a horde or two enemies of a challenge map.</summary>
    public float eventSpacing = 1f;
    private float eventTimer;

    [Header("Paths")]
    public List<Transform> listUsePath;
    public List<Transform> listChallengePath1;
    public List<Transform> listChallengePath2;
    public List<Transform> listChallengePath3;

    [Header("Events")]
    public int orcsInPlay;
    public int challengeKills;
    public double challengeEnemyHp;
    public int challengeMapEnemyCount;
    /// <summary>Hours from one epic boss fight until the next can be played.</summary>
    public float epicBossWaitHours;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (needNewWave)
        {
            needNewWave = false;
            spawnNewWave();
        }

        if (UIManager.Instance.gameIsPaused || UIManager.Instance.defeatPanel.activeSelf)
        {
            return;
        }
        eventTimer -= Time.deltaTime * GameManager.Instance.settings2xSpeed;
        if (eventTimer > 0)
        {
            return;
        }
        eventTimer = eventSpacing;
        if (GameManager.Instance.orcHordeActiveTime > 0)
        {
            Enemy orc = spawnEnemy(spawnSpacing);
            orc.isOrcHorde = true;
            orc.enemyType = 3;
            orcsInPlay++;
        }
        if (UIManager.Instance.isPlayingChallengeMap && UIManager.Instance.challengeMapReadyToSpawn)
        {
            Enemy challenger = spawnEnemy(spawnSpacing);
            challenger.isChallenge = true;
            challenger.challengePathNum = Random.Range(0, 3);
            challenger.enemyType = Random.Range(1, 4);
            challengeMapEnemyCount++;
        }
    }

    /// <summary>
    /// Five enemies, plus one for every ten waves; every fifth wave ends with a mini boss and
    /// every tenth with a boss; waves 3, 13, 23, ... begin with a chest mimic.
    /// </summary>
    public void spawnNewWave()
    {
        int wave = GameManager.Instance.onWaveNum;
        int count = 5 + (wave / 10);
        for (int i = 0; i < count; i++)
        {
            Enemy newEnemy = spawnEnemy((i + 1) * spawnSpacing);
            newEnemy.enemyType = Random.Range(1, 4);
            if (i == count - 1 && wave > 0 && wave % 10 == 0)
            {
                newEnemy.isBoss = true;
            }
            else if (i == count - 1 && wave > 0 && wave % 5 == 0)
            {
                newEnemy.isMiniBoss = true;
            }
            else if (i == 0 && wave % 10 == 3)
            {
                newEnemy.isChestMimic = true;
            }
        }
    }

    /// <summary>
    /// The epic boss panel's Play button: playable from a highest wave of 25 once
    /// epicBossNextTime has passed, the same test GameManager.checkTimes shows "Play!" for.
    /// </summary>
    public void clickedPlayEpicBoss()
    {
        if (GameManager.Instance.statHighestWave < 25 || System.Convert.ToDateTime(GameManager.Instance.epicBossNextTime) > GameManager.Instance.currTime)
        {
            return;
        }
        UIManager.Instance.epicBossPanel.SetActive(false);
        UIManager.Instance.epicBossIncomingPanel.SetActive(true);
        spawnEnemy(spawnSpacing).isEpicBoss = true;
        GameManager.Instance.epicBossNextTime = GameManager.Instance.currTime.AddHours(epicBossWaitHours).ToString();
    }

    private Enemy spawnEnemy(float _wait)
    {
        GameObject newEnemyGo = Instantiate(enemyPrefab);
        Enemy newEnemy = newEnemyGo.GetComponent<Enemy>();
        newEnemy.waitToMoveTimer = _wait;
        newEnemy.onPathNum = 1;
        listCurrEnemies.Add(newEnemy);
        newEnemyGo.SetActive(true);
        return newEnemy;
    }
}
