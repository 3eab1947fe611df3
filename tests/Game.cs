using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start program does, with its save in a fresh folder.</summary>
public static class Game
{
	public static void Start(string saveFolder = null, bool serverDown = false)
	{
		Application.persistentDataPath = saveFolder ?? Directory.CreateTempSubdirectory("td").FullName;
		UnityEngine.Random.source = new System.Random(1);
		Scene.Build();
		if (serverDown)
		{
			PlayFab.PlayFabSettings.TitleDataFile = Path.Combine(Application.persistentDataPath, "unreachable");
		}
		PlayerLoop.Frame(Program.step);
	}

	/// <summary>The new player's clicks that build the first hero on the second spot (placeNum 2) and end the tutorial.</summary>
	public static readonly string[] firstHero =
	{
		"click UIManager.openMainMenu",
		"click UIManager.clickedHeroPanelButton 1",
		"click TowerViewCell.clickedCell 0",
		"click TowerInfoMenu.clickExitButton",
		"click TowerManager.clickedTowerPlacement 1",
		"click TowerBuildCell.clickedBuild 0",
		"click UIManager.tutContinueButton",
		"click UIManager.tutContinueButton",
		"click UIManager.tutContinueButton",
		"click UIManager.tutContinueButton",
		"click UIManager.tutContinueButton",
	};

	/// <summary>Runs the lines as typed; each must be carried out, not refused.</summary>
	public static string Run(params string[] lines)
	{
		string answer = "";
		foreach (string line in lines)
		{
			answer = Program.Run(line);
			Assert.DoesNotMatch("^(error|panel closed|button)", answer);
		}
		return answer;
	}

	public static string Show(string field, int index = 0)
	{
		return Program.Run("show " + field + " " + index);
	}
}

/// <summary>The managers a test reads, as the scene's scripts reach them.</summary>
public abstract class GameTest
{
	protected static GameManager game { get { return GameManager.Instance; } }
	protected static UIManager ui { get { return UIManager.Instance; } }
}
