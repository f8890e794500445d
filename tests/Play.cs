using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example host: its start, its input commands and its game scene.
/// </summary>
public static class Play
{
	/// <summary>
	/// The host's start, then the game scene as the menu loads it, with nothing left to spawn. No
	/// frame has run in it yet, so folk placed now are found by GameMaster.init.
	/// </summary>
	public static GameMaster Load()
	{
		Program.Start();
		SceneManager.LoadScene(GameScene.Name);
		GameMaster.instance.folkToSpawn.Clear();
		return GameMaster.instance;
	}

	public static T Place<T>(GameObject prefab, float x, float z) where T : Component
	{
		return ((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity, null)).GetComponent<T>();
	}

	/// <summary>
	/// A townsfolk prefab of the example's, with willpower 10 at a fixed factor.
	/// </summary>
	public static GameObject Folk(float willpowerFactor, params string[] likes)
	{
		GameObject prefab = GameScene.Folk<Townsfolk>("Folk", "Peasant", 30, likes);
		prefab.GetComponent<Townsfolk>().willpowerRange = new Vector2(willpowerFactor, willpowerFactor);
		return prefab;
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Command(line);
		}
	}

	public static void Run(float seconds)
	{
		Program.Command(FormattableString.Invariant($"wait {seconds}"));
	}

	/// <summary>
	/// Runs frames until done, for at most the given seconds; returns done.
	/// </summary>
	public static bool Until(Func<bool> done, float seconds = 30)
	{
		for (int i = (int)(seconds / Program.FrameTime); i > 0 && !done(); i--)
		{
			Engine.RunFrame(Program.FrameTime);
		}
		return done();
	}

	public static string Printed(Action act)
	{
		TextWriter was = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(was);
		}
		return output.ToString();
	}

	public static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	public static T[] All<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	public static bool Gone(Component c)
	{
		return Array.IndexOf(All<Component>(), c) < 0;
	}
}
