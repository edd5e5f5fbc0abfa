/*
 * Tests the ship game across its title, selection and play scenes. Play sets the shared Globales
 * settings and the seed before opening Juego10, so the new scene starts with them. The tests check
 * that the music carries over, the selection markers and settings, lane changes needing several
 * presses, scrolling gem rows and the score, braking during the alert, the looping backgrounds,
 * and the sound and exit buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ShipTests {
	static JuegoCtrl Play(int speed, int presses = 2, int braking = 3, int scenery = 1, int seed = 1) {
		// Sound is switched back on because other tests turn it off in the same static settings.
		Globales.Sonido = true;
		(Globales.Velocidad, Globales.NumOrdenes, Globales.TiempoFrenada, Globales.Escenario) = (speed, presses, braking, scenery);
		Random.InitState(seed);
		Game.Open("Juego10");
		return Object.FindObjectOfType<JuegoCtrl>();
	}

	static float ShipY() => GameObject.Find("nave").transform.position.y;
	/// <summary>
	/// Gems are instantiated copies, so their names end in "(Clone)".
	/// </summary>
	static GameObject[] Gems() => Engine.ActiveObjects().Where(g => g.name.EndsWith("(Clone)")).ToArray();

	[Fact]
	public void TitleMusicGoesOnInTheSelectionOrStopsWithSoundOff() {
		Globales.Sonido = false;
		Game.Open("Inicio10");
		Assert.False(Game.Get<AudioSource>("musica").isPlaying);
		Globales.Sonido = true;
		Game.Open("Inicio10");
		Engine.Run(2);
		Game.Call("InicioCtrl", "Jugar");
		Engine.Frame();
		Assert.Equal("Seleccion10", SceneManager.GetActiveScene().name);
		// After 2 s on the title, the selection scene's music is at 2-2.1 s, so it went on playing
		// instead of starting again.
		Assert.InRange(Game.Get<AudioSource>("musica").time, 2f, 2.1f);
	}

	[Fact]
	public void SelectionMovesMarkersAndStartsOnceAllThreeAreChosen() {
		Game.Open("Seleccion10");
		foreach (var (button, method, arg) in new[] { ("escenario-2", "PulsaEscenario", "2"), ("velocidad-3", "PulsaVelocidad", "3"), ("distractor-3", "PulsaDistractor", "3") }) {
			Assert.Equal("Seleccion10", SceneManager.GetActiveScene().name);
			GameObject marker = GameObject.Find("btn-" + button[0]);
			// Each click selects its button in the event system first, because the marker moves to
			// the selected object's position.
			EventSystem.current.SetSelectedGameObject(GameObject.Find(button));
			Game.Call("SeleccionCtrl", method, arg);
			Assert.Equal(EventSystem.current.currentSelectedGameObject.transform.position, marker.transform.position);
		}
		Engine.Frame();
		Assert.Equal("Juego10", SceneManager.GetActiveScene().name);
		// Distractor 3 gives four presses and braking 1, as in the theory below.
		Assert.Equal((2, 3, 4, 1), (Globales.Escenario, Globales.Velocidad, Globales.NumOrdenes, Globales.TiempoFrenada));
	}

	[Theory]
	[InlineData(1, 3, 2)]
	[InlineData(3, 4, 1)]
	[InlineData(2, 2, 3)]
	public void DistractorSetsPressesAndBraking(int distractor, int presses, int braking) {
		Game.Open("Seleccion10");
		EventSystem.current.SetSelectedGameObject(GameObject.Find("distractor-" + distractor));
		Game.Call("SeleccionCtrl", "PulsaDistractor", distractor.ToString());
		Assert.Equal((presses, braking), (Globales.NumOrdenes, Globales.TiempoFrenada));
	}

	[Fact]
	public void LanesNeedTheirPressesInOneDirection() {
		Play(2, presses: 3);
		Engine.Press(KeyCode.DownArrow); // bottom lane: ignored
		Engine.Press(KeyCode.UpArrow);
		Engine.Press(KeyCode.UpArrow);
		// Two of the three presses leave "1" on the counter.
		Assert.Equal("Órdenes\n1", Text("txt-ordenes"));
		Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.5f);
		Assert.Equal(-0.66f, ShipY(), 3);
		Engine.Press(KeyCode.UpArrow);
		// The first press in the other direction starts the count again, so two downs still leave
		// one to go.
		Engine.Press(KeyCode.DownArrow); // a reversal restarts the count
		Engine.Press(KeyCode.DownArrow);
		Assert.Equal("Órdenes\n1", Text("txt-ordenes"));
		// The first up reverses direction and restarts the count, then the ship climbs lanes; at
		// the top lane a further up is ignored and the counter is back at 3.
		for (int i = 0; i < 6; i++) Engine.Press(KeyCode.UpArrow);
		Engine.Run(0.5f);
		Assert.Equal(0.84f, ShipY(), 3);
		Engine.Press(KeyCode.UpArrow); // top lane: ignored
		Assert.Equal("Órdenes\n3", Text("txt-ordenes"));
	}

	[Fact]
	public void GemsScrollInRowsAndTheShipCollectsThoseInItsLane() {
		Play(10);
		int expected = 0, taken = 0;
		for (int frame = 0; frame < 60 * 40; frame++) {
			GameObject[] before = Gems();
			var x = before.ToDictionary(g => g, g => g.transform.position.x);
			Engine.Frame();
			GameObject[] after = Gems();
			// At speed 10 a gem that stays on screen moves 10 * 0.3 / 60 = 0.05 units left per
			// frame.
			foreach (GameObject g in after.Intersect(before)) Assert.Equal(-10 * 0.3f / 60, g.transform.position.x - x[g], 4);
			// A gem that vanishes below y -2 was taken by the ship between x -4 and -2; a good gem
			// adds 10 and a bad one subtracts 10, never going below 0.
			foreach (GameObject gone in before.Except(after).Where(g => g.transform.position.y < -2)) {
				Assert.InRange(gone.transform.position.x, -4, -2); // taken by the ship
				taken++;
				expected = gone.CompareTag("gemaOk") ? expected + 10 : System.Math.Max(0, expected - 10);
			}
			Assert.All(after, g => Assert.True(g.transform.position.x > -5.52f));
			var rows = after.GroupBy(g => g.transform.position.x).OrderBy(row => row.Key).ToArray();
			// No row holds three bad gems, and adding 0.01 before % 3 keeps rows exactly 3 apart
			// from reading as almost 3.
			Assert.All(rows, row => Assert.True(row.Count(g => g.CompareTag("gemaKo")) < 3));
			for (int i = 1; i < rows.Length; i++) Assert.Equal(0, (rows[i].Key - rows[i - 1].Key + 0.01f) % 3f, 1); // rows 3 apart
		}
		Assert.True(taken > 5);
		Assert.Equal("Puntuación\n" + expected, Text("txt-puntuacion"));
	}

	[Fact]
	public void ScoreNeverFallsBelowZero() {
		Play(2);
		GameObject ship = GameObject.Find("nave");
		foreach (string gem in new[] { "gema-ok", "gema-ko", "gema-ko" }) {
			// A copy placed on the ship is touched in one frame: +10, then -10 twice, which stops
			// at 0.
			GameObject touched = Object.Instantiate(GameObject.Find(gem));
			touched.transform.position = ship.transform.position;
			Engine.Frame();
			Object.Destroy(touched);
		}
		Assert.Equal("Puntuación\n0", Text("txt-puntuacion"));
	}

	[Theory]
	[InlineData(false, true, "¡Enhorabuena!")]
	[InlineData(false, false, "¡Vaya!")]
	[InlineData(true, true, "Zorionak!")]
	[InlineData(true, false, "Hara!")]
	public void BrakingDuringTheAlertWinsAndOtherwiseTheFinishHits(bool basque, bool brake, string title) {
		JuegoCtrl game = Play(2, scenery: 2);
		game.isVAS = basque;
		// Space before the alert does nothing, and the loop also stops if the game ends without an
		// alert.
		Engine.Press(KeyCode.Space); // before the alert: nothing
		while (GameObject.Find("alerta") == null && GameObject.Find("txt-fin") == null) Engine.Frame();
		if (brake) Engine.Press(KeyCode.Space);
		for (int i = 0; i < 60 * 30 && GameObject.Find("txt-fin") == null; i++) Engine.Frame();
		Assert.Contains(title, Text("txt-fin"));
		// The finish object final2 has come in while final1 stays at 5.52; braking stops final2
		// right of -1.
		Assert.True(GameObject.Find("final2").transform.position.x < 5.52f && GameObject.Find("final1").transform.position.x == 5.52f);
		Assert.Equal(brake, GameObject.Find("final2").transform.position.x > -1);
	}

	[Fact]
	public void SceneryShowsItsLoopingBackgrounds() {
		Play(2, scenery: 3);
		Engine.Run(40);
		Assert.DoesNotContain(Engine.ActiveObjects(), g => g.name.StartsWith("fondo1") || g.name.StartsWith("fondo2"));
		float[] x = { GameObject.Find("fondo3-1").transform.position.x, GameObject.Find("fondo3-2").transform.position.x };
		// Scenery 3 uses only its own two tiles, which stay 10.24 apart and within ±10.24 after 40
		// s, so they keep wrapping around.
		Assert.Equal(10.24f, System.Math.Abs(x[0] - x[1]), 3);
		Assert.All(x, v => Assert.InRange(v, -10.24f, 10.24f));
	}

	[Fact]
	public void SoundTogglesAndExitsLoadTheTitle() {
		Play(2);
		Game.Call("JuegoCtrl", "Sonido");
		// Sonido turns the music and Globales.Sonido off and back on together.
		Assert.False(Game.Get<AudioSource>("musica").isPlaying || Globales.Sonido);
		Game.Call("JuegoCtrl", "Sonido");
		Assert.True(Game.Get<AudioSource>("musica").isPlaying && Globales.Sonido);
		// Inicio and Volver both go to the title scene, each from a fresh game.
		foreach (string method in new[] { "Inicio", "Volver" }) {
			Play(2);
			Game.Call("JuegoCtrl", method);
			Assert.Equal("Inicio10", SceneManager.GetActiveScene().name);
		}
	}
}
