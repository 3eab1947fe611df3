/*
 * Saves the player's progress as one JSON file in the user's data folder: GameManager's fields,
 * each hero's fields and the tutorial step. loadData reads it back through GameManager.loadData
 * and Tower.loadData when the scene starts; with no file the game starts new at tutorial step 1
 * and each hero is set up from its own scene values.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    /// <summary>Tutorial step; 99 and above means the tutorial is done.</summary>
    public int onTutNum = 1;
    public string saveFileName = "save.json";

    [System.Serializable]
    private class SaveFile
    {
        public int onTutNum;
        public string gameData;
        public List<string> towerData = new List<string>();
    }

    void Awake()
    {
        Instance = this;
    }

    public string savePath
    {
        get { return Path.Combine(Application.persistentDataPath, saveFileName); }
    }

    public void saveData(bool _onQuit)
    {
        SaveFile file = new SaveFile();
        file.onTutNum = onTutNum;
        file.gameData = GameManager.Instance.saveData();
        foreach (Tower tower in TowerManager.Instance.listTowers)
        {
            file.towerData.Add(tower.saveData());
        }
        Directory.CreateDirectory(Path.GetDirectoryName(savePath));
        File.WriteAllText(savePath, JsonUtility.ToJson(file));
        Debug.Log(_onQuit ? "saved on quit" : "saved");
    }

    public void loadData()
    {
        SaveFile file = new SaveFile();
        if (File.Exists(savePath))
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(savePath), file);
            onTutNum = file.onTutNum;
            GameManager.Instance.loadData(file.gameData);
        }
        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            Tower tower = TowerManager.Instance.listTowers[i];
            tower.loadData(i < file.towerData.Count ? file.towerData[i] : tower.saveData());
        }
    }
}
