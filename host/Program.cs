/*
 * The start: builds the scene, runs the frame loop and reads one command a line from stdin.
 *   click Class.method args   runs a public handler; an argument for a script parameter is its
 *                             index in the scene, one for a GameObject names a field of the
 *                             clicked script (field.i for an element of a list field), and one
 *                             argument more than the handler takes picks the script (e.g. click
 *                             TowerBuildCell.clickedBuild 2). As in Unity, a script whose object
 *                             is closed, or a click whose Button is off or hidden, runs nothing.
 *   wait N                    runs N game seconds of frames
 *   show Class.field [index]  prints a field (a Text's text, a GameObject's active state, a list's
 *                             count, an AudioSource's state and what it played) of the index-th
 *                             script of that class
 *   quit                      runs OnApplicationQuit (the game saves) and exits
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float step = 0.05f;

	public static void Main()
	{
		Scene.Build();
		PlayerLoop.Frame(step);
		Console.WriteLine("Game started; save file: " + DataManager.Instance.savePath);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string answer = Run(line);
			Console.WriteLine(answer);
			if (line.Trim() == "quit")
			{
				return;
			}
		}
	}

	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length == 0)
			{
				return "";
			}
			if (words[0] == "wait" && words.Length == 2)
			{
				for (float t = 0f; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += step)
				{
					PlayerLoop.Frame(step);
				}
				return "waited " + words[1] + "s";
			}
			if (words[0] == "quit")
			{
				PlayerLoop.Quit();
				return "saved to " + DataManager.Instance.savePath;
			}
			string[] target = words.Length > 1 ? words[1].Split('.') : new string[0];
			if (words[0] == "show" && target.Length == 2)
			{
				MonoBehaviour mb = Find(target[0], words.Length > 2 ? int.Parse(words[2]) : 0);
				MemberInfo member = mb.GetType().GetMember(target[1]).First();
				object value = member is FieldInfo f ? f.GetValue(mb) : ((PropertyInfo)member).GetValue(mb);
				return value is Text text ? text.text : value is GameObject go ? go.name + (go.activeSelf ? " open" : " closed") : value is ICollection list ? list.Count + " items"
					: value is AudioSource audio ? (audio.enabled ? "on, " : "off, ") + audio.played.Count + " played" + (audio.played.Count > 0 ? ", last " + audio.played[^1]?.name : "")
					: Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			if (words[0] == "click" && target.Length == 2)
			{
				string[] args = words.Skip(2).ToArray();
				MonoBehaviour mb = Find(target[0], 0);
				MethodInfo method = mb.GetType().GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == args.Length)
					?? mb.GetType().GetMethods().First(m => m.Name == target[1] && m.GetParameters().Length == args.Length - 1);
				if (method.GetParameters().Length < args.Length)
				{
					mb = Find(target[0], int.Parse(args[0]));
					args = args.Skip(1).ToArray();
				}
				if (!mb.gameObject.activeInHierarchy)
				{
					return "panel closed: " + mb.name;
				}
				if (Scene.buttons.TryGetValue(string.Join(" ", words.Skip(1)), out Button button) && !(button.enabled && button.gameObject.activeInHierarchy))
				{
					return (button.enabled ? "button hidden: " : "button disabled: ") + button.name;
				}
				object[] values = method.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i], mb)).ToArray();
				method.Invoke(mb, values);
				PlayerLoop.EndOfFrame();
				PlayerLoop.Frame(step);
				return "clicked " + words[1];
			}
			return "unknown command: " + line;
		}
		catch (Exception e)
		{
			return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
		}
	}

	static object Parse(Type type, string arg, MonoBehaviour clicked)
	{
		if (typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			return Find(type.Name, int.Parse(arg));
		}
		if (type == typeof(GameObject))
		{
			string[] parts = arg.Split('.');
			object value = Field(clicked, parts[0]);
			return parts.Length > 1 ? ((IList)value)[int.Parse(parts[1])] : value;
		}
		return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The value of a script's public field, by name.</summary>
	public static object Field(object owner, string name)
	{
		return (owner.GetType().GetField(name) ?? throw new ArgumentException("no field " + name + " in " + owner.GetType().Name)).GetValue(owner);
	}

	/// <summary>The index-th script of that class in the scene, in the order the scene was built.</summary>
	public static MonoBehaviour Find(string className, int index)
	{
		Type type = typeof(GameManager).Assembly.GetType(className) ?? throw new ArgumentException("no class " + className);
		return PlayerLoop.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(type.IsInstanceOfType).ElementAt(index);
	}
}
