// The start: dotnet run --project host [-- SCENE]. Loads the saved values, the scene (by name or
// index, else scene 0) and then reads one command a line until the input ends or the game quits.
using System;
using UnityEngine;

PlayerPrefs.Load("PlayerPrefs.txt");
Scenes.Register();
string scene = args.Length > 0 ? args[0] : "0";
int index = int.TryParse(scene, out var number) ? number : Engine.SceneIndex(scene);
if (index < 0 || index >= Engine.sceneCount)
{
	Console.WriteLine($"error: no scene '{scene}'");
	return 1;
}
Host.Begin(index);
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
	if (Console.IsInputRedirected) Console.WriteLine("> " + line);
	Host.Run(line);
}
PlayerPrefs.Save();
Console.WriteLine(Engine.quitRequested ? "quit" : "end of input");
return 0;
