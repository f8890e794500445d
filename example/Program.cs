// Example host: plays the engine's part for one run of the game on the UnityEngine stand-in. It
// builds the main menu scene, then plays the commands it reads on standard input (see README).
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public const float FrameTime = 1 / 30f;
	private static bool quit;
	private static string shownTreasury, shownPlunder;

	public static void Main()
	{
		Start();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	/// <summary>
	/// Sets the project's layers, registers the two scenes and loads the main menu.
	/// </summary>
	public static void Start()
	{
		quit = false;
		LayerMask.layerNames[0] = "Default";
		LayerMask.layerNames[GameScene.ActorLayer] = "Actor";
		SceneManager.AddScene("MainMenu", () => new GameObject("Main Menu").AddComponent<MainMenu>());
		SceneManager.AddScene(GameScene.Name, GameScene.Build);
		Application.quitting -= Quit;
		Application.quitting += Quit;
		SceneManager.LoadScene("MainMenu");
		Frame();
	}

	private static void Quit()
	{
		quit = true;
	}

	/// <summary>
	/// Plays one line of input; a wrong one is reported on standard error and skipped.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length > 0)
			{
				Command(words);
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(line + ": " + (e.InnerException ?? e).Message);
		}
	}

	private static void Command(string[] words)
	{
		switch (words[0])
		{
			case "mouse":
				Input.MoveMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Frame();
				break;
			case "down":
				Input.PressMouse(int.Parse(words[1]));
				Frame();
				break;
			case "up":
				Input.ReleaseMouse(int.Parse(words[1]));
				Frame();
				break;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i > 0 && !quit; i--)
				{
					Frame();
				}
				break;
			default:
				Button(words);
				break;
		}
	}

	/// <summary>
	/// A left click on a UI button: the release frame calls the scene script's public method of
	/// that name before the scripts' Update, as the engine's event system does.
	/// </summary>
	private static void Button(string[] words)
	{
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			MethodInfo method = script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (method == null)
			{
				continue;
			}
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length != words.Length - 1)
			{
				Console.Error.WriteLine(words[0] + " takes " + parameters.Length + " argument(s); skipped");
				return;
			}
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = Convert.ChangeType(words[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture);
			}
			Input.PressMouse(0);
			Frame();
			Input.ReleaseMouse(0);
			method.Invoke(script, args);
			Frame();
			return;
		}
		Console.Error.WriteLine("unknown command or method: " + words[0] + "; skipped");
	}

	/// <summary>
	/// One frame, then the UI's treasury and plunder texts where they changed.
	/// </summary>
	private static void Frame()
	{
		Engine.RunFrame(FrameTime);
		foreach (UI ui in UnityEngine.Object.FindObjectsOfType<UI>())
		{
			if (ui.treasury.text != shownTreasury)
			{
				shownTreasury = ui.treasury.text;
				Console.WriteLine("UI: " + shownTreasury);
			}
			if (ui.plunder.text != shownPlunder)
			{
				shownPlunder = ui.plunder.text;
				Console.WriteLine("UI: " + shownPlunder);
			}
		}
	}
}
