/*
 * The engine's part of the start: builds the game's scene in code, as the editor scene would hold
 * it. One object per manager, the build spots of every map, the heroes, the build and view cells,
 * the enemy path and prefab; every other reference a script declares gets a blank placeholder
 * (inactive, parented under its owner; a panel that holds a script hangs on its own, as on the
 * canvas), and lists of them get a small pool. UI placeholders carry a RectTransform. Art is blank
 * and the values a scene would set are plain small numbers. Each Button the scripts turn off is
 * paired with the click it stands for. The PlayFab stand-in keeps its players and statistics in
 * a file beside the save. Load then wakes the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	const int poolSize = 8;
	static readonly Type[] notFilled = { typeof(Tower), typeof(TowerSubClass), typeof(Enemy), typeof(TowerPlacement), typeof(Camera) };
	static readonly Dictionary<string, Type> panelScripts = new Dictionary<string, Type>
	{
		{ "defeatPanel", typeof(DefeatPanel) },
		{ "researchPanel", typeof(ResearchPanel) },
		{ "tournPanel", typeof(TournamentPanel) },
		{ "infoTowerMenu", typeof(TowerInfoMenu) },
		{ "newUnlockedLoadingMenu", typeof(TowerLoadingNewPanel) },
		{ "claimPanel", typeof(TournRewardsPanel) },
	};
	/// <summary>The Button a click goes through, by the click's words after "click".</summary>
	public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

	public static void Build()
	{
		PlayerLoop.Reset();
		PlayFabSettings.TitleDataFile = Path.Combine(AppContext.BaseDirectory, "titledata.json");
		PlayFabSettings.DataFile = Path.Combine(Application.persistentDataPath, "playfab.json");
		Camera.main = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();

		GameManager game = Make<GameManager>();
		game.settings2xSpeed = 1f;
		game.onWaveNum = 1;
		game.baseEnemyHp = 10;
		game.settingsMusic = true;
		game.settingsSounds = true;
		UIManager ui = Make<UIManager>();
		TowerManager towers = Make<TowerManager>();
		EnemyManager enemies = Make<EnemyManager>();
		Make<DataManager>();
		Make<LoginManager>();
		Make<SoundManager>();
		Make<MusicManager>();

		enemies.listUsePath = Path3(0f);
		enemies.listChallengePath1 = Path3(20f);
		enemies.listChallengePath2 = Path3(22f);
		enemies.listChallengePath3 = Path3(24f);
		enemies.epicBossWaitHours = 4f;
		towers.listPlacementsDungeon = Spots(0f);
		towers.listPlacementsIslands = Spots(0f);
		towers.listPlacementsTemple = Spots(0f);
		towers.listPlacementsUndead = Spots(0f);
		towers.listPlacementsDesert = Spots(0f);
		towers.listPlacementsChallenge = Spots(22f);
		towers.listTowerPlacements = towers.listPlacementsDungeon;

		// Eight heroes, one of each rarity, the first three unlocked.
		towers.listTowers = new List<Tower>();
		List<Tower>[] byRarity = { towers.commonTowers = new List<Tower>(), towers.uncommonTowers = new List<Tower>(),
			towers.rareTowers = new List<Tower>(), towers.ultrarareTowers = new List<Tower>(), towers.legendaryTowers = new List<Tower>(),
			towers.mythicTowers = new List<Tower>(), towers.celestialTowers = new List<Tower>(), towers.godTowers = new List<Tower>() };
		for (int i = 0; i < byRarity.Length; i++)
		{
			GameObject go = new GameObject("Hero " + (i + 1), typeof(Tower), typeof(TowerSubClass), typeof(Animator));
			TowerSubClass sub = go.GetComponent<TowerSubClass>();
			sub.towerName = "Hero " + (i + 1);
			sub.towerID = i + 1;
			sub.towerType = 1 + i % 3;
			sub.rarity = i + 1;
			sub.enumSpeed = TowerSubClass.EnumSpeed.Average;
			sub.enumRange = TowerSubClass.EnumRange.Average;
			sub.handicap = 1f;
			sub.baseCritChance = 10;
			sub.activeCooldownTime = 20;
			Tower tower = go.GetComponent<Tower>();
			tower.isUnlocked = i < 3;
			tower.level = 1;
			tower.baseDps = 8;
			tower.tierLevel = 1;
			tower.nextTierAmt = 10;
			tower.milestonesBonus = 1f;
			towers.listTowers.Add(tower);
			byRarity[i].Add(tower);
		}
		towers.ranger = towers.listTowers[0];
		towers.assassin = towers.listTowers[1];
		towers.necromancer = towers.listTowers[2];
		towers.warden = towers.listTowers[3];
		towers.godOfPrecision = towers.listTowers[6];
		towers.godOfWar = towers.listTowers[7];

		towers.buildTowerMenu = Menu<TowerBuildCell>("buildTowerMenu", towers.listTowers);
		ui.heroViewPanel = Menu<TowerViewCell>("heroViewPanel", towers.listTowers);

		GameObject enemy = new GameObject("Enemy", typeof(Enemy), typeof(Animator));
		enemy.SetActive(false);
		enemies.enemyPrefab = enemy;

		foreach (GameObject go in PlayerLoop.Objects.ToList())
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				Fill(mb, 0);
			}
		}
		ui.mainMenuTitles = ui.mainMenuButtons.Select(b => b.name).ToList();
		ResearchPanel research = ui.researchPanel.GetComponent<ResearchPanel>();
		buttons.Clear();
		for (int i = 1; i <= 6; i++)
		{
			buttons["ResearchPanel.clickedResearchUpgrade " + i] = (Button)Program.Field(research, "resButton" + i);
		}
		for (int i = 1; i <= 5; i++)
		{
			buttons["ResearchPanel.clickedSkillUpgrade " + i] = (Button)Program.Field(research, "skillButton" + i);
			buttons["UIManager.useSkill" + i] = (Button)Program.Field(ui, "skillButton" + i);
		}
		buttons["TournamentPanel.clickedClaimButton"] = ui.tournPanel.GetComponent<TournamentPanel>().claimButton;
		buttons["UIManager.clickedPlayChallengeMap"] = ui.challengeMapPlayButton;
		buttons["UIManager.clickedPlayOrcHordeButton"] = ui.orcHordePlayButton;
		buttons["UIManager.buttonDefeatContinue"] = ui.defeatPanel.GetComponent<DefeatPanel>().defeatContinueButton;
		Make<SceneLoadManager>();
		PlayerLoop.Load();
	}

	static T Make<T>() where T : Component
	{
		return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
	}

	static List<Transform> Path3(float z)
	{
		return Enumerable.Range(0, 4).Select(i => Point("Path", i * 10f, z)).ToList();
	}

	static List<TowerPlacement> Spots(float z)
	{
		List<TowerPlacement> spots = new List<TowerPlacement>();
		for (int i = 0; i < 4; i++)
		{
			TowerPlacement spot = Point("Spot", 5f + i * 7f, z + 3f).gameObject.AddComponent<TowerPlacement>();
			spot.placeNum = i + 1;
			spots.Add(spot);
		}
		return spots;
	}

	static Transform Point(string name, float x, float z)
	{
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(x, 0f, z);
		return t;
	}

	static GameObject Menu<T>(string name, List<Tower> heroes) where T : MonoBehaviour
	{
		GameObject menu = new GameObject(name);
		menu.SetActive(false);
		foreach (Tower hero in heroes)
		{
			T cell = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
			cell.transform.SetParent(menu.transform);
			typeof(T).GetField("thisTower").SetValue(cell, hero);
		}
		return menu;
	}

	/// <summary>Gives each null reference of a script a blank placeholder under the script's object.</summary>
	static void Fill(MonoBehaviour owner, int depth)
	{
		if (depth > 3)
		{
			return;
		}
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(owner) != null)
			{
				continue;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Fillable(t.GetGenericArguments()[0]))
			{
				IList list = (IList)Activator.CreateInstance(t);
				for (int i = 0; i < poolSize; i++)
				{
					list.Add(Placeholder(t.GetGenericArguments()[0], f.Name + i, owner, depth, true));
				}
				f.SetValue(owner, list);
			}
			else if (Fillable(t))
			{
				// A reference to a panel's script is the panel that holds it.
				Component panel = panelScripts.ContainsValue(t) ? PlayerLoop.Objects.Select(g => g.GetComponent(t)).FirstOrDefault(c => c != null) : null;
				f.SetValue(owner, panel ?? Placeholder(t, f.Name, owner, depth, false));
			}
		}
	}

	static bool Fillable(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) && !notFilled.Contains(t)
			&& t.GetField("Instance", BindingFlags.Public | BindingFlags.Static) == null;
	}

	static UnityEngine.Object Placeholder(Type t, string name, MonoBehaviour owner, int depth, bool pooled)
	{
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t);
			asset.name = name;
			return asset;
		}
		List<Type> types = new List<Type> { typeof(RectTransform) };
		bool panel = t == typeof(GameObject) && panelScripts.ContainsKey(name);
		if (panel)
		{
			types.Add(panelScripts[name]);
		}
		else if (t != typeof(GameObject) && t != typeof(Transform))
		{
			types.Add(t);
		}
		GameObject go = new GameObject(name, types.ToArray());
		if (!panel)
		{
			go.transform.SetParent(owner.transform, false);
		}
		if (t == typeof(GameObject) || typeof(MonoBehaviour).IsAssignableFrom(t) || pooled)
		{
			go.SetActive(false);
		}
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			Fill(mb, depth + 1);
		}
		return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.GetComponent(t);
	}
}
