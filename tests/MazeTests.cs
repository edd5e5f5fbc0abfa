/*
 * Plays the maze levels and the tutorial by setting the engine's input axes and running frames.
 * The tests check player movement, the control scheme each zone switches to, coins, hazards and
 * hearts, the countdown, the moving obstacle, both camera types, scene loading and the tutorial
 * steps. They read positions, the heart sprite name and UI texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MazeTests {
	static Transform Player() => GameObject.Find("Player").transform;
	static string Hearts() => Game.Get<Image>("Corazones").sprite.name;

	static void Walk(float h, float v, float seconds) {
		(Engine.axes["Horizontal"], Engine.axes["Vertical"]) = (h, v);
		Engine.Run(seconds);
		(Engine.axes["Horizontal"], Engine.axes["Vertical"]) = (0, 0);
	}

	/// <summary>
	/// Only the hint objects that currently exist are returned, so exactly one should be listed at
	/// a time.
	/// </summary>
	static string[] Hints() => new[] { "Control1", "Control2", "Control3", "Control4" }.Where(Shown).ToArray();

	[Fact]
	public void AxesMoveThePlayerAndAZoneSwitchesTheControlsWithAPulse() {
		Game.Open("Nivel1");
		Walk(0, 1, 0.5f);
		Assert.InRange(Player().position.y, 1.4f, 1.5f); // speed 3: the first frame only sets the velocity
		Assert.Equal(new[] { "Control1" }, Hints());
		Walk(-1, 0, 0.1f);
		// Walking left flips the player by setting localScale.x to -1.
		Assert.Equal(-1, Player().localScale.x);
		Walk(0, 1, 0.4f); // into control2
		Assert.Equal(new[] { "Control2" }, Hints());
		// Entering a new zone makes the controls UI pulse: it is scaled to between 1.2 and 1.5 at
		// once, then is back to 1 within half a second.
		float pulse = GameObject.Find("Controles_UI").transform.localScale.x;
		Assert.InRange(pulse, 1.2f, 1.5f);
		Engine.Run(0.5f);
		Assert.Equal(1f, GameObject.Find("Controles_UI").transform.localScale.x);
	}

	[Theory]
	[InlineData("Zona2", -1, 0)] // both axes inverted
	[InlineData("Zona3", 0, -1)] // swapped and negated
	[InlineData("Zona4", 0, 1)] // swapped
	public void EachControlSchemeMovesItsWay(string zone, float dx, float dy) {
		Game.Open("Nivel1");
		// The player is moved into the zone, and one frame lets the zone take effect before
		// walking. A right axis for 0.5 s at speed 3 gives 1.5 units in the direction the zone's
		// scheme maps it to, within 0.1.
		Player().position = GameObject.Find(zone).transform.position;
		Engine.Frame();
		Vector3 from = Player().position;
		Walk(1, 0, 0.5f);
		Vector3 moved = Player().position - from;
		Assert.Equal(dx * 1.5f, moved.x, 0.1f);
		Assert.Equal(dy * 1.5f, moved.y, 0.1f);
	}

	[Fact]
	public void CoinsAddTheirValueAndTheGoalEndsTheLevel() {
		Game.Open("Nivel1");
		// 1.2 s to the right picks up both coins for a total of 6; one more second reaches the
		// goal, which stops the level music and freezes the time text.
		Walk(1, 0, 1.2f);
		Assert.Equal("6", Text("Monedas"));
		Assert.False(Shown("Moneda1") || Shown("Moneda2"));
		Walk(1, 0, 1);
		Assert.Equal("6", Text("MonedasCompletado"));
		Assert.False(Game.Get<AudioSource>("levelMusic").isPlaying);
		string time = Text("Tiempo");
		Engine.Run(2);
		Assert.Equal(time, Text("Tiempo"));
	}

	[Fact]
	public void HazardsTakeHeartsAndTheElectricOneEndsTheGameWithItsSound() {
		Game.Open("Nivel1");
		// The saw on its platform takes one heart, and both objects are removed; further down, the
		// bomb takes another.
		Walk(-1, 0, 1.5f);
		Assert.Equal("corazones2", Hearts());
		Assert.False(Shown("Plataforma") || Shown("Sierra"));
		Walk(1, 0, 1.5f);
		Walk(0, -1, 1.2f);
		Assert.Equal("corazones1", Hearts());
		Assert.False(Shown("Bomba"));
		// The electric hazard takes the last heart and plays its own sound instead of the
		// game-over music.
		Walk(0, -1, 1f);
		Assert.Equal("corazones0", Hearts());
		Assert.True(Shown("GameOver") && !Shown("Player"));
		Assert.Equal("0", Text("MonedasGameOver"));
		Assert.True(Game.Get<AudioSource>("electricSound").isPlaying);
		Assert.False(Game.Get<AudioSource>("gameOverMusic").isPlaying);
	}

	[Fact]
	public void HealthStaysBetweenZeroAndMax() {
		Game.Open("Nivel1");
		LevelManager level = Object.FindObjectOfType<LevelManager>();
		// Healing after one hit is capped at three hearts, and a hit of 10 bottoms out at zero;
		// the frame lets game over appear, this time with its music.
		level.HurtPlayer(1);
		Game.Call("LevelManager", "AddLivePlayer", "5");
		Assert.Equal("corazones3", Hearts());
		level.HurtPlayer(10);
		Engine.Frame();
		Assert.Equal("corazones0", Hearts());
		Assert.True(Shown("GameOver") && Game.Get<AudioSource>("gameOverMusic").isPlaying);
	}

	[Fact]
	public void TheCountdownShowsWholeSecondsAndEndsTheGameAtZero() {
		Game.Open("Nivel1");
		Engine.Run(1.6f);
		Assert.Equal("Tiempo: 118 s", Text("Tiempo"));
		// With half a second left, 0.6 s ends at "0 s", not a negative value, and the game is
		// over.
		Object.FindObjectOfType<LevelManager>().timeleft = 0.5f;
		Engine.Run(0.6f);
		Assert.Equal("Tiempo: 0 s", Text("Tiempo"));
		Assert.True(Shown("GameOver") && !Shown("Player"));
	}

	[Fact]
	public void TheMoverGoesBackAndForthBetweenItsPoints() {
		Game.Open("Nivel1");
		// The saw is at -3.5 again one second later.
		Engine.Run(2.5f);
		Assert.Equal(-3.5f, GameObject.Find("Sierra").transform.position.x, 1);
		Engine.Run(1f);
		Assert.Equal(-3.5f, GameObject.Find("Sierra").transform.position.x, 1);
	}

	[Fact]
	public void TheFollowCameraKeepsThePlayerAtItsViewportOffset() {
		Game.Open("Nivel1");
		Camera camera = Game.Get<Camera>("Main Camera");
		Player().position = new Vector3(20, 0, 0);
		Engine.Frame();
		// One frame after a jump to x 20 the camera still lags behind; ResetToStartPosition snaps
		// it so the player sits at viewport x 0.12, and it returns there after following the move
		// to 25.
		Assert.True(camera.WorldToViewportPoint(Player().position).x > 0.5f); // damped: still behind
		Game.Get<CameraFollow>("Main Camera").ResetToStartPosition();
		Assert.Equal(0.12f, camera.WorldToViewportPoint(Player().position).x, 2);
		Player().position = new Vector3(25, 0, 0);
		Engine.Run(3);
		Assert.Equal(0.12f, camera.WorldToViewportPoint(Player().position).x, 2);
	}

	[Fact]
	public void TheTrailingCameraLeadsTheWayThePlayerFaces() {
		Game.Open("Nivel2");
		Walk(1, 0, 0.5f);
		Engine.Run(4);
		// In Nivel2 a camera that has settled on a player facing right stays 2 units ahead of it.
		Assert.Equal(Player().position.x + 2, GameObject.Find("Main Camera").transform.position.x, 1);
		Walk(-1, 0, 4); // ahead by 2 less the lag behind a moving player
		Assert.InRange(GameObject.Find("Main Camera").transform.position.x - Player().position.x, -1f, -0.3f);
	}

	[Theory]
	[InlineData("Nivel1", "LevelManager")]
	[InlineData("Tutorial", "Tutorial")]
	[InlineData("Tutorial", "TutorialManager")]
	public void LoadSceneLoadsTheNamedScene(string scene, string obj) {
		Game.Open(scene);
		Game.Call(obj, "LoadScene", "Nivel2");
		Assert.Equal("Nivel2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TutorialsShowOneStepAtATime() {
		Game.Open("Tutorial");
		// Paso1-4 and PasoA-C are two sets of steps shown side by side. The buttons move through
		// the numbered set, with a frame to let each change show. Setting three and calling
		// ChangeStep brings up PasoC.
		string[] Steps() => new[] { "Paso1", "Paso2", "Paso3", "Paso4", "PasoA", "PasoB", "PasoC" }.Where(Shown).ToArray();
		Assert.Equal(new[] { "Paso1", "PasoA" }, Steps());
		foreach (var (button, step) in new[] { ("ButtonOne", "Paso2"), ("ButtonTwo", "Paso3"), ("ButtonThree", "Paso4") }) {
			Game.Call("Tutorial", button);
			Engine.Frame();
			Assert.Equal(new[] { step, "PasoA" }, Steps());
		}
		Object.FindObjectOfType<TutorialManager>().three = true;
		Game.Call("TutorialManager", "ChangeStep");
		Assert.Equal(new[] { "Paso4", "PasoC" }, Steps());
	}
}
