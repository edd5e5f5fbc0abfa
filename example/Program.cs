// The host's part: loads a scene and runs the commands read from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Open(args.Length > 0 ? args[0] : "MenuScene");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			// Text after '#' is a comment and repeated spaces give no empty words, so blank and
			// comment-only lines are skipped.
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try {
				Run(w);
			} catch (Exception e) {
				// MethodInfo.Invoke wraps what the called method throws in a
				// TargetInvocationException, so the inner message is the game's own.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		Console.WriteLine(Engine.quit ? "quit" : "end of input");
	}

	static void Run(string[] w) {
		switch (w[0]) {
			case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "key": Engine.Press(Key(w[1])); break;
			case "hold": Engine.keysHeld.Add(Key(w[1])); break;
			case "release": Engine.keysHeld.Remove(Key(w[1])); break;
			case "axis": Engine.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture); break;
			case "pointer": Engine.pointerOverUI = w[1] == "on"; break;
			case "select": EventSystem.current.SetSelectedGameObject(Find(w[1])); break;
			// The remaining words are joined again with single spaces, so an argument may contain
			// spaces but not runs of them.
			case "call": Call(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
			case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Case-insensitive, so "space" works too; an unknown name throws and is printed as an error.
	/// </summary>
	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	/// <summary>
	/// Commands split on spaces, so '_' stands for a space and is tried first: "Main_Camera" finds
	/// "Main Camera".
	/// </summary>
	static GameObject Find(string name) =>
		GameObject.Find(name.Replace('_', ' ')) ?? GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>What a UI button's OnClick does: a public method of a component on the object, run in a frame.</summary>
	public static void Call(GameObject target, string method, string arg) {
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>()) {
			// Matched by name and parameter count only; with an argument, the first public
			// one-parameter method of that name wins, inherited ones included.
			MethodInfo m = b.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			// The text is converted to the parameter's type, e.g. "true" to bool.
			object[] args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			Engine.Frame(() => m.Invoke(b, args));
			return;
		}
		throw new ArgumentException($"no public {method} on {target.name}");
	}

	static void Show() {
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject g in Engine.ActiveObjects()) {
			string s = "  " + g.name + " " + g.transform.position;
			Text text = g.GetComponent<Text>();
			if (text != null) s += " text \"" + text.text.Replace("\n", "\\n") + "\"";
			Image image = g.GetComponent<Image>();
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			Sprite sprite = image?.sprite ?? sr?.sprite;
			if (sprite != null) s += " sprite " + sprite.name;
			Color? color = image?.color ?? sr?.color;
			if (color != null) s += $" alpha {color.Value.a:0.00}";
			AudioSource audio = g.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying) s += $" playing {audio.time:0.00}s";
			Console.WriteLine(s);
		}
		Console.WriteLine($"cursor {Engine.cursor?.name ?? "-"}, screen {Screen.width}x{Screen.height}");
		Console.WriteLine("url " + Cut(Engine.openedUrl));
		Console.WriteLine("eval " + Cut(Engine.evaluated));
	}

	/// <summary>
	/// Longer than 200 characters: the first 200 plus "...".
	/// </summary>
	static string Cut(string s) => s == null ? "-" : s.Length > 200 ? s.Substring(0, 200) + "..." : s;
}
