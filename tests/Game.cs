using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start program does, with its save in a fresh folder.</summary>
public static class Game
{
	public static void Start(string saveFolder = null)
	{
		Application.persistentDataPath = saveFolder ?? Directory.CreateTempSubdirectory("td").FullName;
		UnityEngine.Random.source = new System.Random(1);
		Scene.Build();
		PlayerLoop.Frame(Program.step);
	}

	public static string Run(params string[] lines)
	{
		string answer = "";
		foreach (string line in lines)
		{
			answer = Program.Run(line);
			Assert.DoesNotContain("error", answer);
		}
		return answer;
	}

	public static string Show(string field, int index = 0)
	{
		return Program.Run("show " + field + " " + index);
	}
}
