using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as a fresh run of the program, and clicks buttons as the example does.</summary>
static class Game {
	public static void Open(string scene) {
		typeof(DontDestroyOnLoad).GetField("created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GoToScene.fadeTimer = 3f;
		Scenes.Open(scene);
		Engine.Frame();
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static string Text(string name) => Get<Text>(name).text;

	public static void Call(string name, string method, string arg = null) => Program.Call(GameObject.Find(name), method, arg);
}
