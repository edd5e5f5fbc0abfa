// The host's part: builds each scene's objects when SceneManager.sceneLoaded names it, as the
// engine would from its scene files. Art is blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {
	static bool hooked;

	/// <summary>A new run that starts in the named scene.</summary>
	public static void Open(string name) {
		Engine.Reset();
		if (!hooked) SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
		hooked = true;
		Engine.Load(name);
	}

	static void Build(string name) {
		switch (name) {
			case "MenuScene": Menu(); break;
		}
	}

	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.SetParent(parent?.transform);
		return g;
	}

	static T Add<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component, new() =>
		Obj(name, x, y, parent).AddComponent<T>();

	static SpriteRenderer Sprite(string name, float x = 0, float y = 0, GameObject parent = null) {
		SpriteRenderer sr = Add<SpriteRenderer>(name, x, y, parent);
		sr.sprite = new Sprite { name = name };
		return sr;
	}

	static void Menu() {
		Add<MenuControl>("MenuControl");
		Add<Botones>("Botones");
		GoToScene goTo = Add<GoToScene>("GoToScene");
		Image fade = Add<Image>("Fundido");
		fade.color = Color.black;
		goTo.main = fade.gameObject;
		Add<Touchable>("Titulo").text = "Juegos";
		DontDestroyOnLoad cursors = Add<DontDestroyOnLoad>("Cursores");
		cursors.normal = new Texture2D { name = "normal" };
		cursors.normalclick = new Texture2D { name = "normalclick" };
		cursors.hand = new Texture2D { name = "hand" };
		cursors.handclick = new Texture2D { name = "handclick" };
	}
}
