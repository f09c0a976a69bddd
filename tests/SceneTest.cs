using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example scene afresh on an empty profile, as a first start would, and
/// fails if any message, coroutine or invoke threw on the way.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest ()
	{
		PlayerLoop.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Unibiller.Reset();
		Advertisement.Reset();
		Scene.Build();
		PlayerLoop.Frame();
	}

	public void Dispose ()
	{
		Assert.Empty(PlayerLoop.Errors);
	}

	protected static void Wait (float seconds)
	{
		PlayerLoop.Run(seconds);
	}

	// What the game printed while the action ran.
	protected static string Logged (Action action)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static T Find<T> (string objectName = null) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T), true).Cast<T>().First(c => objectName == null || c.gameObject.name == objectName);
	}

	protected static Account Account => Account.instance;
}
