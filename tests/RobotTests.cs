/*
 * Plays the robot stacking game. PressAt waits until the moving block of a level reaches a given
 * cell and then drops it with Space. CellOf works out that cell from the block's name and
 * position, and Pose measures robot parts relative to the shaking robot. The tests cover winning,
 * losing, trimming of cells that are not kept, the robot crushing the tower, and taking pieces off
 * with the arrows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class RobotTests {
	static readonly string[] pieces = { "robot-cabeza", "robot-brazo-dcho", "robot-brazo-izdo", "robot-piernas" };
	static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.DownArrow };

	/// <summary>Waits until the level's block starts at the cell, then presses Space.</summary>
	static void PressAt(int level, int cell) {
		// The cap of 2000 frames keeps a block that never reaches the cell from hanging the test;
		// Space is pressed anyway.
		for (int n = 0; n < 2000 && CellOf(level) != cell; n++) Engine.Frame();
		Engine.Press(KeyCode.Space);
	}

	static int CellOf(int level) {
		// Blocks are named "pieza" + level + "_" + index. The underscore keeps level 1 from
		// matching levels 10 to 15, and int.MinValue means no block, so PressAt keeps waiting.
		GameObject block = Engine.ActiveObjects().FirstOrDefault(g => g.name.StartsWith("pieza" + level + "_"));
		if (block == null) return int.MinValue;
		int index = int.Parse(block.name.Split('_')[1]) - 1;
		// The block's index is subtracted so that every block of a row gives the row's starting
		// cell: pieza2_3 at x -4.57 gives round(1.2 / 0.4) = 3, less 2, so cell 1.
		return Mathf.RoundToInt((block.transform.position.x + 5.77f) / 0.4f) - index;
	}

	// Relative to the robot, which shakes.
	static Vector3 Pose(string piece) => GameObject.Find(piece).transform.position - GameObject.Find("robot").transform.position;


	[Fact]
	public void TitleAndVictoryButtonsLoadTheirScenes() {
		Game.Open("Inicio09");
		Game.Call("Inicio", "Jugar");
		Assert.Equal("Robot09", SceneManager.GetActiveScene().name);
		foreach (string method in new[] { "Inicio", "Volver" }) {
			Game.Open("Victoria09");
			Game.Call("Victoria", method);
			Assert.Equal("Inicio09", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void FifteenLevelsStackedOverTheBaseWin() {
		Game.Open("Robot09");
		// Dropping every level at cell 0 stacks all of them exactly.
		for (int level = 1; level <= 15; level++) PressAt(level, 0);
		Engine.Frame();
		Assert.Equal("Victoria09", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ABlockOverNoKeptCellLosesAndRetryStartsAgain() {
		Game.Open("Robot09");
		PressAt(1, 0);
		// A level 2 block at cell 4 lies over no kept cell.
		PressAt(2, 4);
		Engine.Run(1.1f);
		Assert.True(Shown("ko-bloques") && Shown("boton-reintentar"));
		Game.Call("Robot", "Reinicia");
		Engine.Frame();
		Assert.Equal(0, CellOf(1));
		Assert.False(Shown("pieza2_1") || Shown("ko-bloques"));
		Game.Call("Robot", "Inicio");
		Assert.Equal("Inicio09", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(7, 6, 1)] // right margin: cells 7 and 8 kept, so the next level keeps two of cells 6-8
	[InlineData(-1, 0, 3)] // left margin: cells 0 and 1 kept
	public void LevelOneMarginsCarryOnlyTheCellsInside(int cell1, int cell2, int lost) {
		Game.Open("Robot09");
		PressAt(1, cell1);
		PressAt(2, cell2);
		Engine.Run(1.1f);
		for (int i = 1; i <= 3; i++) Assert.Equal(i != lost, Shown("pieza2_" + i));
		Assert.False(Shown("ko-bloques"));
	}

	[Fact]
	public void APartialOverlapCarriesOnlyTheKeptCells() {
		Game.Open("Robot09");
		PressAt(1, 0);
		PressAt(2, 1); // cells 1 and 2 kept
		Engine.Run(1.1f);
		PressAt(3, 2); // only cell 2 lies over them
		Engine.Run(1.1f);
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Shown("pieza3_" + i)));
		PressAt(4, 1); // cells 1-3 over the kept cell 2
		Engine.Run(1.1f);
		Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(i => Shown("pieza4_" + i)));
	}

	[Fact]
	public void TheAssembledRobotCrushesTheTower() {
		Game.Open("Robot09");
		// Seeded after the scene opens, so only the draws made from here on repeat.
		UnityEngine.Random.InitState(3);
		PressAt(1, 0);
		// With no more presses the assembled robot crushes the tower: every block is removed and
		// the robot ends at a fixed spot.
		Engine.Run(17f);
		Assert.True(Shown("ko-robot") && Shown("boton-reintentar"));
		Assert.DoesNotContain(Engine.ActiveObjects(), g => g.name.StartsWith("pieza"));
		Assert.Equal(new Vector3(-4.17f, -2.39f, 0), GameObject.Find("robot").transform.position);
	}

	[Theory]
	[InlineData(3.4f)] // attached: the key takes it off
	[InlineData(2.9f)] // being attached: the key turns the attachment back
	public void ArrowKeysTakeOffAPiece(float wait) {
		Game.Open("Robot09");
		PressAt(1, 0);
		Vector3[] detached = pieces.Select(Pose).ToArray();
		Engine.Run(wait);
		// Single fails unless exactly one piece is moving; keys lines up with pieces, so the same
		// index picks that piece's arrow.
		int moving = Enumerable.Range(0, 4).Single(i => Pose(pieces[i]) != detached[i]);
		Engine.Press(keys[moving]);
		Engine.Run(0.6f);
		Assert.InRange(Vector3.Distance(detached[moving], Pose(pieces[moving])), 0, 0.06f); // within the robot's shake
	}
}
