// Each test starts from a fresh engine, empty saved values and cleared static game state, loads
// one of the host's scenes and drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		translate.startGame = translate.levelClear = false;
		translate.gameMode = "";
		carSelectionScript.counter = 0;
		carSelectionScript.loadingbar = false;
		AILook.followPlayer = false;
		Scenes.Register();
		Console.SetOut(output);
	}

	protected void Load(string scene) => Host.Begin(Engine.SceneIndex(scene));

	protected void Run(params string[] lines) { foreach (var line in lines) Host.Run(line); }

	/// <summary>The scene's object of that name, shown or not.</summary>
	protected static GameObject Find(string name) => Engine.sceneObjects.First(o => o.name == name);

	protected static bool Shown(string name) => Find(name).activeInHierarchy;

	protected static T Script<T>() where T : class => Engine.sceneObjects.Select(o => o.GetComponent<T>()).First(s => s != null);

	protected static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;

	protected static string Plays(string name) => Find(name).animation.playing;

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.errors);
		Assert.DoesNotContain("error:", output.ToString());
	}
}
