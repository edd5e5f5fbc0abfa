using System;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ButterflyTests {
	/// <summary>
	/// Right gives the blue butterfly no press and presses the arrow on its side for every other
	/// one; Wrong always presses the opposite arrow.
	/// </summary>
	static readonly Func<Mariposa, KeyCode?> Right = m => m.name == "Mariposa azul" ? null : m.izquierda ? KeyCode.LeftArrow : KeyCode.RightArrow;
	static readonly Func<Mariposa, KeyCode?> Wrong = m => m.izquierda ? KeyCode.RightArrow : KeyCode.LeftArrow;

	static void Open(int seed) {
		// Seeded before the scene opens, so the scene's random draws repeat from run to run.
		UnityEngine.Random.InitState(seed);
		Game.Open("Mariposas");
	}


	/// <summary>Plays the phase (from its dialog, if open) until a dialog opens; each butterfly gets its key pressed after delay seconds.</summary>
	static void PlayPhase(Func<Mariposa, KeyCode?> answer, float delay = 0.5f) {
		if (Shown("Diálogos")) Game.Call("Juego", "Jugar");
		// seen keeps it to one press per butterfly: it turns true on the frame a butterfly is
		// first found and stays true while one exists, so later frames of that same butterfly get
		// no second answer.
		bool seen = false;
		while (!Shown("Diálogos")) {
			Mariposa m = UnityEngine.Object.FindObjectOfType<Mariposa>();
			if (m != null && !seen) {
				Engine.Run(delay - Engine.Step);
				KeyCode? key = answer(m);
				if (key != null) Engine.Press(key.Value);
			}
			seen = m != null;
			Engine.Frame();
		}
	}

	[Fact]
	public void ButterfliesComeOnTheRightAndPressesAreTimedThenTheResultsShow() {
		Open(1);
		Assert.True(Shown("Fase 1") && !Shown("Fase 2"));
		Game.Call("Juego", "Jugar");
		// No butterfly yet at 1.9 s, one by 2.1 s, and the first one comes from the right, so
		// izquierda is false.
		Engine.Run(1.9f);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Mariposa>());
		Engine.Run(0.2f);
		Mariposa m = UnityEngine.Object.FindObjectOfType<Mariposa>();
		Assert.False(m.izquierda);
		Engine.Run(0.5f);
		Engine.Press(KeyCode.RightArrow);
		// The reaction time is shown with two decimals and a comma, and the net "Red" stands half
		// a unit to the right of the butterfly.
		Assert.Matches(@"^0,\d\ds$", Text("Tiempo reacción"));
		Assert.Equal(m.transform.position.x + 0.5f, GameObject.Find("Red").transform.position.x);
		// The first butterfly was answered at about 0.5 s and the other seven at 1 s, so "1,00 s"
		// appears seven times among eight catches; Split gives one more piece than there are
		// occurrences.
		PlayPhase(Right, 1f);
		string results = Text("Texto");
		Assert.Contains("has atrapado 8 mariposas", results);
		Assert.Equal(7, results.Split("1,00 s").Length - 1);
		Game.Call("Juego", "CierraResultados");
		Assert.True(Shown("Fase 2") && !Shown("Fase 1"));
	}

	[Fact]
	public void TheBlueButterflyMustNotBePressedAndUnansweredOnesShowADash() {
		Open(2);
		// With no presses at all, each of the eight entries ends in a dash.
		PlayPhase(m => null);
		Assert.Equal(8, Text("Texto").Split("</color> -").Length - 1);
		Game.Call("Juego", "CierraResultados");
		int blue = 0;
		// ++blue > 0 is always true, so blue counts the blue butterflies while they still get
		// pressed; each such press costs one of the five tries, shows a red X and is not counted
		// as a catch.
		PlayPhase(m => m.name == "Mariposa azul" && ++blue > 0 ? KeyCode.RightArrow : Right(m));
		Assert.True(blue > 0);
		Assert.Equal(blue, Text("Texto").Split("<color=red>X</color>").Length - 1);
		Assert.Equal("Intentos " + (5 - blue), Text("Intentos"));
		Assert.Contains("has atrapado " + (8 - blue) + " mariposas", Text("Texto"));
	}

	[Fact]
	public void AFailureWithNoTriesLeftEndsTheGameAndReiniciaStartsAgain() {
		Open(3);
		// Pressing the wrong side every time uses up every try within one phase.
		PlayPhase(Wrong);
		Assert.True(Shown("Diálogo ko"));
		Assert.Equal("Intentos 0", Text("Intentos"));
		Game.Call("Juego", "Reinicia");
		Assert.True(Shown("Fase 1") && !Shown("Diálogo ko"));
		Assert.Equal("Intentos 5", Text("Intentos"));
	}

	static string WritePdf() {
		// Deleted first, so the file read below can only be the one this call writes.
		File.Delete("borra_esto.pdf");
		Game.Call("Juego", "AbrePdf");
		using (PdfDocument pdf = PdfDocument.Open("borra_esto.pdf"))
			return string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
	}

	[Fact]
	public void TheResultsPdfListsEachPhaseWithItsAverageAndIsWrittenAgainForANewGame() {
		Open(4);
		PlayPhase(Right, 1f);
		// Phase 1 is answered at 1 s; then phase 2 at 0.5 s, phase 3 with no presses, and phase 4
		// at 0.5 s.
		foreach (var answer in new[] { Right, m => null, Right }) {
			Game.Call("Juego", "CierraResultados");
			PlayPhase(answer);
		}
		Game.Call("Juego", "CierraResultados");
		Assert.True(Shown("Diálogo fin"));
		string text = WritePdf();
		// Phases 1 and 2 side by side, then their averages, then phases 3 and 4.
		Assert.StartsWith("Resultados 1 1,00 s 1 0,50 s", text);
		Assert.Contains("8 1,00 s 8 0,50 s 1,00 s 0,50 s 1 - ", text);
		Assert.EndsWith(" x 0,50 s", text); // phase 3 had no press, so no average
		// On WebGL the PDF goes out as a base64 data URI in an iframe through Engine.evaluated.
		// The platform is put back in finally because every test shares the one static engine
		// world.
		Application.platform = RuntimePlatform.WebGLPlayer;
		try {
			Game.Call("Juego", "AbrePdf"); // opened again: WebGL has no file to fall back on
			Assert.Contains("<iframe src=\"data:application/pdf;base64,JVBERi", Engine.evaluated);
		} finally {
			Application.platform = RuntimePlatform.WindowsEditor;
		}
		// A new game with no presses writes the file again, and its first rows show dashes, not
		// the earlier times.
		Game.Call("Juego", "Reinicia");
		for (int phase = 1; phase <= 4; phase++) {
			PlayPhase(m => null);
			Game.Call("Juego", "CierraResultados");
		}
		Assert.StartsWith("Resultados 1 - 1 - ", WritePdf());
	}

	[Fact]
	public void PauseFreezesTheButterflyAndSoundAndExitWork() {
		Open(5);
		Game.Call("Juego", "Jugar");
		Engine.Run(2.5f);
		Transform butterfly = UnityEngine.Object.FindObjectOfType<Mariposa>().transform;
		// While paused for five seconds the butterfly neither moves nor goes away; it moves again
		// within half a second of resuming.
		Game.Call("Juego", "Pausa", "true");
		Vector3 at = butterfly.position;
		Engine.Run(5);
		Assert.Equal(at, butterfly.position);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Mariposa>());
		Game.Call("Juego", "Pausa", "false");
		Engine.Run(0.5f);
		Assert.NotEqual(at, butterfly.position);
		Game.Call("Juego", "Sonido");
		Assert.False(Game.Get<AudioSource>("musica").isPlaying);
		Game.Call("Juego", "Sonido");
		Assert.True(Game.Get<AudioSource>("musica").isPlaying);
		Game.Call("Juego", "Sale");
		Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
	}
}
