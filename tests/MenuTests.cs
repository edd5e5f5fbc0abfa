/*
 * Checks the menu scene: each button type loads the named scene, the persistent cursor object
 * survives reloads as a single copy, quit ends the run, the fade overlay runs only once, the
 * cursor sprite follows the pointer and button, and the window is 1024 by 768.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	[Theory]
	[InlineData("MenuControl", "LoadScene")]
	[InlineData("Botones", "CambiarEscena")]
	[InlineData("GoToScene", "gotoScene")]
	public void MenuButtonsLoadTheNamedScene(string obj, string method) {
		Game.Open("MenuScene");
		// Taken before the load, so Assert.Same shows the same object survived instead of a new
		// copy.
		GameObject kept = GameObject.Find("Cursores");
		Game.Call(obj, method, "Victoria09");
		Assert.Equal("Victoria09", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("MenuControl"));
		Assert.Same(kept, GameObject.Find("Cursores"));
	}

	[Fact]
	public void QuitEndsTheRun() {
		Game.Open("MenuScene");
		Game.Call("GoToScene", "gotoQuit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OverlayWaitsThreeSecondsFadesThenLaterOnesVanishAtOnce() {
		Game.Open("MenuScene");
		Image fade = Game.Get<Image>("Fundido");
		// Game.Open resets the fade wait to 3 s: the overlay stays opaque until then, is about
		// half faded at 3.5 s and gone by 4.1 s.
		Engine.Run(2.9f);
		Assert.Equal(1f, fade.color.a);
		Engine.Run(0.6f);
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("Fundido"));
		// A reloaded menu shows no overlay, not even for one frame.
		Game.Call("MenuControl", "LoadScene", "MenuScene");
		Engine.Frame();
		Assert.Null(GameObject.Find("Fundido"));
	}

	[Fact]
	public void CursorFollowsPointerAndButtonAndWindowStaysFourThirds() {
		Game.Open("MenuScene");
		Engine.pointerOverUI = true;
		Engine.Frame();
		Assert.Equal("hand", Engine.cursor.name);
		Engine.keysHeld.Add(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Equal("handclick", Engine.cursor.name);
		Engine.pointerOverUI = false;
		Engine.Frame();
		Assert.Equal("normalclick", Engine.cursor.name);
		Engine.keysHeld.Clear();
		Engine.Frame();
		Assert.Equal("normal", Engine.cursor.name);
		Assert.Equal((1024, 768), (Screen.width, Screen.height));
	}

	[Fact]
	public void ReloadedMenuKeepsOnlyTheFirstPersistentObject() {
		Game.Open("MenuScene");
		GameObject first = GameObject.Find("Cursores");
		Game.Call("MenuControl", "LoadScene", "MenuScene");
		Engine.Frame();
		Assert.Same(first, GameObject.Find("Cursores"));
		// Single counts every active object, so the duplicate made by the reload must have been
		// removed.
		Assert.Single(Engine.ActiveObjects(), g => g.name == "Cursores");
	}
}
