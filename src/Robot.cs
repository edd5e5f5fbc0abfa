using UnityEngine;
using UnityEngine.SceneManagement;

public class Robot : MonoBehaviour {
	
	// Nivel actual
	private int nivel;
	
	// Indica si el script está actuando o está en pausa
	private bool pausa;
	
	// Ha detectado una pieza mal colocada en el timer actual
	private bool piezaMalColocada;
	
	// Objetos encargados de la animación generada cuando se detecta una pieza mal colocada
	private bool animando;
	private float tAnimando;
	private GameObject[] goAnimando = new GameObject[3];
	
	// Matriz de objetos con todos los bloques por nivel. Los objetos se activan a medida que van apareciendo
	private GameObject[,] go = new GameObject[15,3];
	
	// Datos generales del timer actual (tamaño y posición actuales de las piezas que lo conforman)
	private int tamFicha;
	private int posicion;
	private int direccion;
	
	// Posición y OK anterior para determinar posición y OK actual
	private int posAnterior;
	private int okAnterior;
	
	// Datos de posicionamiento de los bloques
	private float tiempoMovimiento;
	private float tMovimiento;
	private Vector2 posInicial;
	private float incX;
	
	// Ko del robot y bloques
	private GameObject ko_robot;
	private GameObject ko_bloques;
	
	// Boton de reintentar
	private GameObject boton_reintentar;
	
	// Lado izquierdo de la pantalla. Robot y sus piezas
	private GameObject goRobot;
	private GameObject[] goPiezasRobot = new GameObject[4];
	private Vector3[] posRobotInicial = new Vector3[4] {
		new Vector3(0.93f, -0.54f, 0),
		new Vector3(1.495f, -0.77f, 0),
		new Vector3(3, -0.52f, 0),
		new Vector3(3.255f, -0.715f, 0)
	};
	private Vector3[] rotRobotInicial = new Vector3[4] {
		new Vector3(0, 0, 0),
		new Vector3(0, 0, -95),
		new Vector3(0, 0, 110),
		new Vector3(0, 0, 0)
	};
	private Vector3[] posRobotFinal = new Vector3[4];
	private bool[] piezasColocadas = new bool[4];
	private bool[] piezasAnimadas = new bool[4];
	private Vector3 posRobot;
	private int dirTemblor;
	private float tTemblor;
	private float[] tAniRobot = new float[4];
	
	// Tiempos en que el robot pierde piezas por niveles
	private float[] tiemposRobot = new float[16] { -1, -1, 2.8f, 2.7f, 2.6f, 2.5f, 2.4f, 2.3f, 2.2f, 2.1f, 2, 1.9f, 1.8f, 1.7f, 1.6f, 1.5f };
	private float tSiguienteRobot;
	
	// Destrucción de la construcción
	private bool destruccion;
	private float tDestruccion;
	private GameObject goRaiz;
	
	// Final de los niveles
	public string scenenamevic = "Victoria09";
	
	// Scene del principio
	public string scenenameini = "Inicio09";
	
	private void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		
		// Buscar en la escena el árbol entero
		goRaiz = GameObject.Find("raiz");
		
		// Buscar en la escena todos los objetos de cada ficha
		for (int i = 0; i < 15; i++) {
			for (int j = 0; j < 3; j++) {
				// Blocks are named pieza<level>_<index>, both 1-based; missing names leave null
				// entries.
				go[i, j] = GameObject.Find("pieza" + (i + 1) + "_" + (j + 1));
				if (go[i, j] != null) {
					go[i, j].SetActive(false);
				}
			}
		}
		
		// Buscar en la escen el robot y sus piezas
		goRobot = GameObject.Find("robot");
		goPiezasRobot[0] = GameObject.Find("robot-cabeza");
		goPiezasRobot[1] = GameObject.Find("robot-brazo-dcho");
		goPiezasRobot[2] = GameObject.Find("robot-brazo-izdo");
		goPiezasRobot[3] = GameObject.Find("robot-piernas");
		
		// Posición inicial del robot (antes de las piezas)
		posRobot = goRobot.transform.position;
		
		// Posición final de las piezas del robot (al final de la animación)
		// Guardo sus posiciones iniciales y las pongo en la que toca teniendo en cuenta que se despliegan desde la espalda
		for (int i = 0; i < 4; i++) {
			// The scene-authored position is the assembled pose; pieces start detached at
			// posRobotInicial.
			posRobotFinal[i] = goPiezasRobot[i].transform.position;
			goPiezasRobot[i].transform.position = posRobotInicial[i];
			goPiezasRobot[i].transform.localEulerAngles = rotRobotInicial[i];
			piezasColocadas[i] = false;
			piezasAnimadas[i] = false;
		}
		
		// Buscar en la escena el objeto que indica que hay un ko de que un bloque ha caído
		ko_bloques = GameObject.Find("ko-bloques");
		
		// Buscar en la escena el objeto que indica que hay un ko de que el robot ha perdido piezas
		ko_robot = GameObject.Find("ko-robot");
		
		// Buscar en la escena el boton de reintentar
		boton_reintentar = GameObject.Find("boton-reintentar");
		
		// Ocultar estos tres objetos
		ko_robot.SetActive(false);
		ko_bloques.SetActive(false);
		boton_reintentar.SetActive(false);
		
		// Guardar las cantidades de la posición inicial de los bloques de la escena que van a ir actualizandose
		posInicial = go[0,0].transform.position;
		// Horizontal spacing between block cells, taken from the first level's first two blocks.
		incX = go[0,1].transform.position.x - posInicial.x;
		
		// Inicializar a false todos los booleanos
		pausa = piezaMalColocada = animando = destruccion = false;
		
		// Iniciar el nivel 1
		IniciaNivel(1);
	}
	
	// Inicia un nivel del juego
	private void IniciaNivel(int nivel) {
		this.nivel = nivel;
		
		// Si es el final del juego, cambiamos de escena
		if (nivel == 16) {
			// Level 16 ends the game after 15 levels, matching the 15 rows of go.
			pausa = true;

			SceneManager.LoadScene(scenenamevic);
			
			return;
		}
		
		// Inicializar timer para desencadenar la aparición del siguiente robot
		if (nivel == 2)
		{
			// Only seeded on level 2; later levels keep the running countdown and just add their
			// own interval.
			tSiguienteRobot = tiemposRobot[nivel];
		}
		
		// Calcular el tamaño del timer del nivel
		tamFicha = 3 - ((nivel - 1) / 5);
		
		// Posición en la que empieza a salir el timer (arriba)
		posicion = -1;
		
		// La primera dirección de movimiento va hacia abajo
		direccion = 1;
		
		// Calcular el tiempo de movimiento del timer
		tiempoMovimiento = 0.5f - (0.02f * nivel);
		tMovimiento = 0;
		
		// Ir mostrando todos los bloques del nivel
		for (int i = 0; i < tamFicha; i++) {
			go[nivel - 1, i].SetActive(true);
		}
	}
	
	// Empieza la animación de desmontar una piezaRobot
	private void DesmontaPiezaRobot(int iPieza) {
		// Tapping an attached piece starts detaching it; tapping one that is mid-attach marks it
		// attached so the animation end reverses it.
		if (piezasColocadas[iPieza]) {
			if (!piezasAnimadas[iPieza]) {
				piezasAnimadas[iPieza] = true;
				tAniRobot[iPieza] = 0;
			}
		}
		else if(piezasAnimadas[iPieza]) {
			piezasColocadas[iPieza] = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Si está en pausa, el actor no existe (está todo parado)
		if (pausa)
		{
			return;
		}
		
		// Robot montando piezas en run-time
		if (nivel > 1 )
		{
			tSiguienteRobot -= Time.deltaTime;
			if (tSiguienteRobot <= 0)
			{
				// Buscamos aleatorio entre las que no estén colocadas y no estén siendo animadas todavia
				int i = (int)Mathf.Floor(piezasColocadas.Length * Random.value);
				int iPieza = -1;
				
				for (int j = 0; j < piezasColocadas.Length; j++)
				{
					int iAux = (i+j) % piezasColocadas.Length;
					if (!piezasColocadas[iAux] && !piezasAnimadas[iAux])
					{
						iPieza = iAux;
						break;
					}
				}
				
				if(iPieza >= 0)
				{
					piezasAnimadas[iPieza] = true;
					tAniRobot[iPieza] = 0;
					// Added rather than assigned so overrun time carries into the next interval.
					tSiguienteRobot += tiemposRobot[nivel];
				}
			}
		}
		
		for (int i = 0; i < piezasAnimadas.Length; i++) {
			if (piezasAnimadas[i]) {
				
				// Inicializar
				SpriteRenderer sr = goPiezasRobot[i].GetComponent<SpriteRenderer>();
				
				// Sumar el incremento de tiempo en cada frame y obtener la 'x' normalizada
				tAniRobot[i] += Time.deltaTime;
				// Each attach or detach animation lasts 0.5 seconds.
				float x = tAniRobot[i]/0.5f;
				
				// Si es el último frame de animación, colocarla definitivamente
				if (x >= 1f) {
					piezasAnimadas[i] = false;
					if (piezasColocadas[i]) {
						piezasColocadas[i] = false;
						sr.transform.position = posRobotInicial[i];
						sr.transform.localEulerAngles = rotRobotInicial[i];
					}
					else {
						piezasColocadas[i] = true;
						sr.transform.position = posRobotFinal[i];
						sr.transform.localEulerAngles = new Vector3(0, 0, 0);
						// Head and legs shake vertically, arms horizontally.
						dirTemblor = (i == 0 || i == 3) ? 2 : 1;
						tTemblor = 0;
					}
				}
				// Entonces es frame intermedio. Calculamos la pos y la rotación como una interpolación entre las nuevas y las anteriores
				else {
					
					if (!piezasColocadas[i]) {
						// Attaching runs the curve backwards, so x goes from 1 to 0 and the piece
						// moves toward its final pose.
						x = 1f - x;
					}
					
					x = Mathf.Pow(x, 1.5f);
					sr.transform.localEulerAngles = x*rotRobotInicial[i];
					sr.transform.position = (1-x)*posRobotFinal[i] + x*posRobotInicial[i];
				}
			}
		}
		
		// Temblor del cuerpo del robot
		if (dirTemblor > 0) {
			tTemblor += Time.deltaTime;
			float t = tTemblor/1f;
			
			// Ha finalizado el temblor
			if (t >= 1f) {
				goRobot.transform.position = posRobot;
				dirTemblor = 0;
				
				// Comprobar si todas las piezas del robot están colocadas
				bool todasColocadas = true;
				for (int i = 0; i < piezasColocadas.Length; i++) {
					// All four pieces attached and at rest triggers the destruction sequence.
					todasColocadas &= (piezasColocadas[i] && !piezasAnimadas[i]);
				}
				
				// Empezar la destrucción de la construcción
				if (todasColocadas) {
					destruccion = true;
					tDestruccion = 0;
				}
			}
			// Aplicar el temblor en curso
			else {
				// Damped sine: amplitude 0.05 fades to 0 over one second.
				float dt = 0.05f * (1f - t) * Mathf.Sin(50f * t);
				if (dirTemblor == 1) { goRobot.transform.position = new Vector3(posRobot.x + dt, posRobot.y, posRobot.z); }
				else { goRobot.transform.position = new Vector3(posRobot.x, posRobot.y + dt, posRobot.z); }
			}
		}
		
		
		
		// Animación generada cada vez que se detecta pieza mal colocada
		if (animando) {
			
			// Rotar, reducir de tamaño y desvanecer el panel
			tAnimando += Time.deltaTime;
			// Miss animation lasts one second; the level does not advance until it ends.
			float x = tAnimando/1f;
			
			// Final de la animación
			if (x >= 1) {

				// Ocultar piezas animando
				for (int i = 0; i < 3; i++) {
					if (goAnimando[i] != null) {
						goAnimando[i].SetActive(false);
					}
				}
				
				animando = false;
				
				// Ha habido algún mal pete
				if (piezaMalColocada) {
					pausa = true;
					ko_bloques.SetActive(true);
					boton_reintentar.SetActive(true);
				}
				// Iniciar siguiente nivel
				else {
					// Partial miss: the level continues with only the overlapping blocks carried
					// forward.
					IniciaNivel(nivel+1);
				}
			}
			// Aplicar una animación con ease-out
			else {
				x = Mathf.Pow(1 - x, 1.5f);
				
				// Aplicar la animación a las 3 piezas
				for (int i = 0; i < 3; i++) {
					if (goAnimando[i] != null) {
						
						// Acceso al componente
						SpriteRenderer sr = goAnimando[i].GetComponent<SpriteRenderer>();
						
						// Cambio de escala
						float s = 0.1f + (1 - 0.1f) * x;
						sr.transform.localScale = new Vector3(s, s, s);
						
						// Cambio de rotación
						Vector3 v = sr.transform.localEulerAngles;
						v.z = 360 * x;
						sr.transform.localEulerAngles = v;
						
						// Cambio de Alpha
						Color c = sr.color;
						c.a = x;
						sr.color = c;
					}
				}
			}
			
			
			// Salir del Update
			return;
		}
		
		
		// Lado derecho de la pantalla. Actualizar el timer
		if (!destruccion) {
		
			// Mover el timer
			tMovimiento -= Time.deltaTime;
			// Loop so large frame times can advance several cells at once.
			while (tMovimiento <= 0) {
				tMovimiento += tiempoMovimiento;
				posicion += direccion;
				
				if (direccion > 0) {
					// Bounces between cell 8 and 1 - tamFicha, so the block fully leaves the top
					// before reversing.
					if (posicion == 8) {
						direccion = -1;
					}
				}
				else if (posicion == 1 - tamFicha) {
					direccion = 1;
				}
			
				// Posicionar las piezas del timer
				for (int i = 0; i < tamFicha; i++) {
					GameObject goTemp = go[nivel-1, i];
				
					// Activarlas si es que están dentro de los límites del área (obviar las que están fuera)
					int posActual = posicion + i;
					// The play area has 9 cells, 0 to 8; blocks outside are hidden.
					goTemp.SetActive((posActual >= 0) && (posActual < 9));
				
					// Colocarlas en el sitio correspondiente
					Vector3 v = goTemp.transform.position;
					v.x = posInicial.x + (incX * posActual);
					goTemp.transform.position = v;
				}
			}
		}
		
		
		// Destrucción de la construcción
		if (destruccion) {
			tDestruccion += Time.deltaTime;
			
			// Movimiento de reculada
			if (tDestruccion < 1f) {
				float i = Mathf.Pow(tDestruccion / 1f, 2f);
				goRobot.transform.position = new Vector3(posRobot.x, posRobot.y + 7f * i, posRobot.z);
			}
			// Siguiente animación: desaparecer piezas y bajar raiz
			else if (tDestruccion < 1.5f) {
				
				// Posición y de la raiz
				float j = 1f-((tDestruccion-1f)/0.5f);
				float k = -2.39f + 8f * j;
				
				// Desactivar piezas en caída
				int exclude = Mathf.FloorToInt(((k - 1.41f) - posInicial.y)/0.4f);
				if (exclude >= 0) {
					for (int i = exclude; i < 15; i++) {
						for (int j2 = 0; j2 < 3; j2++) {
							if (go[i,j2] != null) {
								go[i,j2].SetActive(false);
							}
						}
					}
				}
				
				// Desplazar la raiz
				goRobot.transform.position = new Vector3(-4.17f, k, 0);
			}
			// Aparecen ko bloques y robot
			else if (tDestruccion < 3.5f) {
				
				// Desactivar todas las piezas que queden
				for (int i = 0; i < 15; i++) {
					for (int j = 0; j < 3; j++) {
						if (go[i,j] != null) {
							go[i,j].SetActive(false);
						}
					}
				}
				
				// Posición fija de la raiz
				goRobot.transform.position = new Vector3(-4.17f, -2.39f, 0);
				
				// Y empieza el terremoto en el robot
				float x = (tDestruccion - 1f - 0.5f) / 2f;
				float y = 0.1f * Mathf.Pow(1-x, 2f) * Mathf.Sin(100f * x);
				goRaiz.transform.position = new Vector3(0, y, 0);
			}
			// Final
			else {
				goRaiz.transform.position = new Vector3(0, 0, 0);
				destruccion = false;
				pausa = true;
				ko_robot.SetActive(true);
				boton_reintentar.SetActive(true);
			}
			
			return;
		}

		
		// Detección de input
		if (Input.GetKeyDown(KeyCode.Space)) {
			
			// Calcular captura
			int p, ok;
			if (nivel == 1) {
				// Guardar el ok en funcion de su posicion
				p = (posicion < 0) ? 0 : posicion;
				ok = tamFicha;
				
				// Corregir ok si está en los márgenes
				if (posicion < 0) {
					ok += posicion;
				}
				else if (posicion + ok > 9) {
					ok = 9 - posicion;
				}
			}
			else {
				
				// Número de piezas ok
				p = ok = 0;
				
				// Comprobar OK para calcular la posición y el número de piezas OK
				for (int i = 0; i < tamFicha; i++) {
					
					int posActual = posicion + i;
					
					// A block counts only if it lies over the cells kept by the previous level.
					if ((posActual >= posAnterior) && (posActual < posAnterior + okAnterior)) {
						if (ok == 0) { p = posActual; }
						ok++;
					}
					else {
						animando = true;
						tAnimando = 0;
						// Missed blocks are indexed by their slot in the block, so up to 3
						// animate.
						goAnimando[i] = go[nivel-1, i];
					}
				}
				
				// No ha capturado ni una pieza
				if (ok == 0) {
					// No overlap loses the game once the miss animation ends.
					piezaMalColocada = true;
				}
			}
			
			// Actualizar ok y posAnterior para mirarlas en el siguiente nivel
			posAnterior = p;
			okAnterior = ok;
			
			// Pasa al siguiente nivel
			if (!animando) {
				IniciaNivel(nivel+1);
			}
		}
		
		// Desmontaje de piezas tocando al robot
		if (Input.GetKeyDown(KeyCode.UpArrow)) { DesmontaPiezaRobot(0); }	// Cabeza
		if (Input.GetKeyDown(KeyCode.LeftArrow)) { DesmontaPiezaRobot(1); }	// Brazo derecho
		if (Input.GetKeyDown(KeyCode.RightArrow)) { DesmontaPiezaRobot(2); }	// Brazo izquierdo
		if (Input.GetKeyDown(KeyCode.DownArrow)) { DesmontaPiezaRobot(3); }	// Piernas
	}
	
	// Public methods
	public void Reinicia()
	{
        // Reloads the current scene, resetting all state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
	
	public void Inicio() {
		SceneManager.LoadScene(scenenameini);
	}
}
