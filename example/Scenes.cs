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
		// The flag keeps the handler to one subscription over several runs; a second one would
		// build each scene's objects twice.
		if (!hooked) SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
		hooked = true;
		Engine.Load(name);
	}

	static void Build(string name) {
		switch (name) {
			// A scene name not listed here builds nothing.
			case "MenuScene": Menu(); break;
			case "Inicio09": Add<Inicio>("Inicio"); break;
			case "Robot09": Robot(); break;
			case "Victoria09": Add<Victoria>("Victoria"); break;
			case "Inicio10": Add<InicioCtrl>("InicioCtrl"); Music(); break;
			case "Seleccion10": Selection(); break;
			case "Juego10": Ship(); break;
			case "Mariposas": Butterflies(); break;
			case "Nivel1": case "Nivel2": Maze(name == "Nivel1"); break;
			case "Tutorial": Tutorials(); break;
		}
	}

	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		// Transform.SetParent keeps the world position, so x and y are world coordinates even
		// under a parent.
		g.transform.SetParent(parent?.transform);
		return g;
	}

	static T Add<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component, new() =>
		Obj(name, x, y, parent).AddComponent<T>();

	static SpriteRenderer Sprite(string name, float x = 0, float y = 0, GameObject parent = null) {
		SpriteRenderer sr = Add<SpriteRenderer>(name, x, y, parent);
		// Each sprite is named as its object, so show prints the name.
		sr.sprite = new Sprite { name = name };
		return sr;
	}

	static AudioSource Music() {
		AudioSource music = Add<AudioSource>("musica");
		music.Play();
		return music;
	}

	static Collider2D Box(GameObject g, float width, float height, string tag = "Untagged") {
		g.tag = tag;
		Collider2D box = g.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		return box;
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

	// The tower's 9 cells are centred on x -4.17, where the robot lands when it crushes it: blocks
	// pieza<level>_<i> in rows 0.4 apart, one 0.4 step apart. The robot stands on the right; its
	// pieces' positions here are the assembled pose, near where Robot puts them detached.
	static void Robot() {
		Add<Robot>("Robot");
		GameObject root = Obj("raiz");
		// Levels 1 to 5 get 3 blocks, 6 to 10 two and 11 to 15 one, by integer division: level 6
		// gives 3 - 5/5 = 2. That is 30 blocks, level 15 at y -3.8 + 0.4 * 14 = 1.8.
		for (int level = 1; level <= 15; level++)
			for (int i = 1; i <= 3 - (level - 1) / 5; i++)
				Sprite("pieza" + level + "_" + i, -5.77f + 0.4f * (i - 1), -3.8f + 0.4f * (level - 1), root);
		GameObject robot = Sprite("robot", 2.1f, -0.6f).gameObject;
		Sprite("robot-cabeza", 2.1f, 0.5f, robot);
		Sprite("robot-brazo-dcho", 1.4f, -0.5f, robot);
		Sprite("robot-brazo-izdo", 2.8f, -0.5f, robot);
		Sprite("robot-piernas", 2.1f, -1.6f, robot);
		Sprite("ko-bloques", -4.17f, 0);
		Sprite("ko-robot", 2.1f, 1.5f);
		Sprite("boton-reintentar", 0, -3);
	}

	// Markers btn-v, btn-d, btn-e and the buttons of each choice, one row each.
	static void Selection() {
		Add<SeleccionCtrl>("SeleccionCtrl");
		Music();
		string[] choices = { "velocidad", "distractor", "escenario" };
		for (int row = 0; row < 3; row++) {
			// choices[row][0] is the first letter, giving btn-v, btn-d and btn-e; each row's
			// buttons sit at x 0, 2 and 4 and the rows at y 2, 0 and -2.
			Sprite("btn-" + choices[row][0], -4, 2 - 2 * row);
			for (int i = 1; i <= 3; i++) Sprite(choices[row] + "-" + i, -2 + 2 * i, 2 - 2 * row);
		}
	}

	// Lanes at y -2.16, -0.66 and 0.84; the ship on the bottom one, left of centre.
	static void Ship() {
		JuegoCtrl game = Add<JuegoCtrl>("JuegoCtrl");
		// These are JuegoCtrl's own arrays, so they must already exist with two slots each or the
		// loop below throws.
		GameObject[][] backgrounds = { game.fondoNivel1, game.fondoNivel2, game.fondoNivel3 };
		for (int n = 0; n < 3; n++)
			for (int i = 0; i < 2; i++) backgrounds[n][i] = Sprite("fondo" + (n + 1) + "-" + (i + 1), 10.24f * i).gameObject;
		// Centred on the middle lane and 4.5 tall, each finish spans y -2.91 to 1.59 and so covers
		// all three lanes.
		for (int n = 1; n <= 3; n++) Box(Sprite("final" + n, 5.52f, -0.66f).gameObject, 1, 4.5f, "final");
		Sprite("dlg-fin");
		Add<Text>("txt-fin");
		Sprite("btn-fin", -1, -2);
		Sprite("btn-volver", 1, -2);
		Sprite("fuego1", -4, -2.16f);
		Sprite("fuego2", -4, -2.16f);
		Sprite("alerta", 0, 3);
		NaveCtrl ship = Sprite("nave", -3, -2.16f).gameObject.AddComponent<NaveCtrl>();
		ship.juego = game;
		Box(ship.gameObject, 1.2f, 0.6f);
		// The gems start far above the lanes, at y 20 and 30.
		Box(Sprite("gema-ok", 0, 20).gameObject, 0.5f, 0.5f, "gemaOk");
		Box(Sprite("gema-ko", 0, 30).gameObject, 0.5f, 0.5f, "gemaKo");
		Add<Text>("txt-puntuacion", -4, 3.5f);
		Add<Text>("txt-ordenes", 4, 3.5f);
		Music();
	}

	static void Butterflies() {
		Add<Juego>("Juego");
		GameObject dialogs = Obj("Diálogos");
		GameObject phase = Sprite("Diálogo fase", 0, 0, dialogs).gameObject;
		for (int i = 1; i <= 4; i++) Add<Text>("Fase " + i, 0, 1, phase).text = "Fase " + i;
		Sprite("Botón Jugar", 0, -2, phase);
		Add<Text>("Texto", 0, 0, Sprite("Diálogo resultados", 0, 0, dialogs).gameObject);
		Sprite("Diálogo fin", 0, 0, dialogs);
		Sprite("Diálogo ko", 0, 0, dialogs);
		Sprite("Red");
		Add<Text>("Intentos", -4, 3.5f);
		Add<Text>("Tiempo reacción", 4, 3.5f);
		foreach (string colour in new[] { "amarilla", "roja", "azul" }) Sprite("Mariposa " + colour).gameObject.AddComponent<Mariposa>();
		Sprite("Hoja").gameObject.AddComponent<Hoja>();
		Music();
	}

	// The player starts at the origin: coins and the goal to the right, the control zones upward
	// (each one switches the axes), the bomb and the electric hazard downward, the mover to the left.
	static void Maze(bool followCamera) {
		LevelManager level = Add<LevelManager>("LevelManager");
		GameObject controls = Obj("Controles_UI", 0, 4);
		level.controlOneUI = Sprite("Control1", 0, 4, controls).gameObject;
		level.controlTwoUI = Sprite("Control2", 0, 4, controls).gameObject;
		level.controlThreeUI = Sprite("Control3", 0, 4, controls).gameObject;
		level.controlFourUI = Sprite("Control4", 0, 4, controls).gameObject;
		level.gameOverMenu = Sprite("GameOver").gameObject;
		level.coinTextGameOver = Add<Text>("MonedasGameOver", 0, 0, level.gameOverMenu);
		level.gameCompletedUI = Sprite("Completado").gameObject;
		level.coinTextGameCompleted = Add<Text>("MonedasCompletado", 0, 0, level.gameCompletedUI);
		level.coinText = Add<Text>("Monedas", -5, 4);
		level.timeText = Add<Text>("Tiempo", 5, 4);
		level.HearthUI = Add<Image>("Corazones", -3, 4);
		level.maxhealth = 3;
		// One sprite for each health from 0 to maxhealth, corazones0 to corazones3, so it has to
		// come after maxhealth is set.
		level.HeartSprites = new Sprite[level.maxhealth + 1];
		for (int i = 0; i <= level.maxhealth; i++) level.HeartSprites[i] = new Sprite { name = "corazones" + i };
		level.coinSound = Add<AudioSource>("coinSound");
		level.heartSound = Add<AudioSource>("heartSound");
		level.bombSound = Add<AudioSource>("bombSound");
		level.electricSound = Add<AudioSource>("electricSound");
		level.levelMusic = Music();
		// Renamed from musica so show lists it apart from the other scenes' music.
		level.levelMusic.name = "levelMusic";
		level.gameOverMusic = Add<AudioSource>("gameOverMusic");
		level.gameCompletedSound = Add<AudioSource>("gameCompletedSound");

		GameObject player = Sprite("Player").gameObject;
		player.AddComponent<PlayerController>().speed = 3;
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Animator>();
		Box(player, 0.8f, 0.8f, "Player");
		Box(Sprite("Moneda1", 2, 0).gameObject, 0.5f, 0.5f).gameObject.AddComponent<Coin>().coinValue = 1;
		Box(Sprite("Moneda2", 3, 0).gameObject, 0.5f, 0.5f).gameObject.AddComponent<Coin>().coinValue = 5;
		Box(Sprite("Meta", 6, 0).gameObject, 1, 1).gameObject.AddComponent<LevelCompleted>();
		// Zones tagged control2 to control4 at y 3, 6 and 9.
		for (int n = 2; n <= 4; n++) Box(Sprite("Zona" + n, 0, 3 * (n - 1)).gameObject, 2, 0.5f, "control" + n);
		Box(Sprite("Bomba", 0, -3).gameObject, 0.5f, 0.5f).gameObject.AddComponent<HurtPlayer>().damageToGive = 1;
		// The hazard deals maxhealth, 3, in one hit.
		Box(Sprite("Electricidad", 0, -6).gameObject, 2, 0.5f).gameObject.AddComponent<ElectrifyPlayer>().damageToGive = level.maxhealth;
		MovingObjects mover = Add<MovingObjects>("Plataforma", -4.5f);
		mover.moveSpeed = 1;
		// The saw's ends, at x -6 and -3, are children of the mover, whose x -4.5 is their
		// midpoint.
		mover.startPoint = Obj("Sierra-inicio", -6, 0, mover.gameObject).transform;
		mover.endPoint = Obj("Sierra-fin", -3, 0, mover.gameObject).transform;
		mover.objectToMove = Sprite("Sierra", -6, 0, mover.gameObject).gameObject;
		Box(mover.objectToMove, 0.6f, 0.6f);
		HurtPlayerMoving saw = mover.objectToMove.AddComponent<HurtPlayerMoving>();
		saw.damageToGive = 1;
		saw.Parent = mover.gameObject;

		Camera camera = Add<Camera>("Main Camera");
		// At z -10 the camera stands in front of the sprites at z 0.
		camera.transform.position = new Vector3(0, 0, -10);
		// Nivel1 gets CameraFollow, Nivel2 CameraController.
		if (followCamera) camera.gameObject.AddComponent<CameraFollow>().target = player.transform;
		else {
			CameraController trail = camera.gameObject.AddComponent<CameraController>();
			(trail.target, trail.followAhead, trail.smoothing) = (player, 2, 2);
		}
	}

	static void Tutorials() {
		Tutorial tutorial = Add<Tutorial>("Tutorial");
		(tutorial.stepOne, tutorial.stepTwo, tutorial.stepThree, tutorial.stepFour) = (Sprite("Paso1").gameObject, Sprite("Paso2").gameObject, Sprite("Paso3").gameObject, Sprite("Paso4").gameObject);
		TutorialManager manager = Add<TutorialManager>("TutorialManager");
		(manager.stepOne, manager.stepTwo, manager.steoThree) = (Sprite("PasoA").gameObject, Sprite("PasoB").gameObject, Sprite("PasoC").gameObject);
	}
}
