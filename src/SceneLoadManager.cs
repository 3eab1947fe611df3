/*
 * Starts the game once every manager has woken: loads the save, resumes the tutorial, logs in, starts the music and
 * the first wave, then marks the game as loaded so the timers of GameManager, UIManager and the
 * heroes begin to run.
 */
using UnityEngine;

public class SceneLoadManager : MonoBehaviour
{
    public static SceneLoadManager Instance;

    public bool gameIsLoaded;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        DataManager.Instance.loadData();
        if (DataManager.Instance.onTutNum < 99)
        {
            UIManager.Instance.doTutorial();
        }
        LoginManager.Instance.loginToPlayFab();
        MusicManager.Instance.playMusic();
        EnemyManager.Instance.spawnNewWave();
        gameIsLoaded = true;
    }
}
