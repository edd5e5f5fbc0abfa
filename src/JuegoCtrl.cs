/*
 * Runs one round of a lane-dodging game. Start reads the settings in Globales, chooses the
 * background pair for the scenario, hides the end dialog and precomputes how many gem rows the
 * round lasts and when the warning starts. Each Update then does several jobs in turn: it reads
 * keys, eases the ship toward its lane, applies braking, scrolls and spawns gems, loops the
 * background and blinks the flame. NaveCtrl forwards the ship's trigger hits to Colision. Fin
 * pauses the loop and shows a win text if the ship stopped, or a loss text if the finish object
 * reached the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JuegoCtrl : MonoBehaviour
{
    /// <summary>
    /// Each scenario has two background tiles that are scrolled side by side and leapfrog each
    /// other.
    /// </summary>
    public GameObject[] fondoNivel1 = new GameObject[2];
    public GameObject[] fondoNivel2 = new GameObject[2];
    public GameObject[] fondoNivel3 = new GameObject[2];


    private GameObject nave;

    private GameObject fondo1;
    private GameObject fondo2;
    private const float V_FONDO = 0.3f;

    private GameObject fuego1;
    private GameObject fuego2;
    private float tFuego;
    private const float T_FUEGO = 0.1f;

    private List<GameObject> gemas = new List<GameObject>();
    private GameObject gemaOk;
    private GameObject gemaKo;
    private const float V_GEMAS = 0.3f;
    /// <summary>
    /// Horizontal gap in world units between consecutive gem rows.
    /// </summary>
    private const float DIST_X_GEMAS = 3;
    private float xUltimasGemas;
    /// <summary>
    /// Lane heights from bottom (index 0) to top, 1.5 units apart.
    /// </summary>
    private static readonly float[] Y_CARRILES = new float[] { -2.16f, -0.66f, 0.84f };

    private GameObject alerta;

    private GameObject final;
    private GameObject dlgFin;
    private GameObject txtFin;
    private GameObject btnFin;
    private GameObject btnVolver;

    /// <summary>
    /// Target height the ship eases toward; it only changes once a lane change is complete.
    /// </summary>
    private float yManiobra;
    private const float V_MANIOBRA = 10;
    /// <summary>
    /// dirManiobra holds the last requested direction (+1 up, -1 down) and iManiobra counts the
    /// presses made toward it.
    /// </summary>
    private int dirManiobra;
    private int carril;
    private int iManiobra;

    private bool frenando;
    /// <summary>
    /// Speed multiplier from 1 down to 0 while braking; it scales both gem and background
    /// scrolling.
    /// </summary>
    private float factorV;

    private int puntuacion;
    private Text txtPuntuacion;
    private Text txtOrdenes;
    private int distancia;
    private int distanciaMax;

    /// <summary>
    /// Seconds left before the warning begins, and seconds left in the warning during which braking
    /// is allowed.
    /// </summary>
    private float tInicioAlerta;
    private float tAlerta;

    private bool pausa;

    public bool isVAS = false;

    public string sceneinicio = "Inicio10";

    const float X_MAX_PANTALLA = 5.12f;
    const float MARGEN_GEMA = 0.4f;

    // Start is called before the first frame update
    void Start()
    {
        if (!Globales.Sonido)
        {
            GameObject.Find("musica").GetComponent<AudioSource>().Stop();
        }

        // Any scenario value other than 1 or 2 falls back to the third background set.
        GameObject[] fondoActivo = Globales.Escenario == 1 ? fondoNivel1 : (Globales.Escenario == 2 ? fondoNivel2 : fondoNivel3);

        fondo1 = fondoActivo[0];
        fondo2 = fondoActivo[1];

        fondo1.transform.position = new Vector3(0, 0, 0);
        // The second tile is placed one tile width (10.24) to the right so the two cover the
        // screen with no gap.
        fondo2.transform.position = new Vector3(10.24f, 0, 0);

        fondoNivel1[0].SetActive(Globales.Escenario == 1);
        fondoNivel1[1].SetActive(Globales.Escenario == 1);
        fondoNivel2[0].SetActive(Globales.Escenario == 2);
        fondoNivel2[1].SetActive(Globales.Escenario == 2);
        fondoNivel3[0].SetActive(Globales.Escenario == 3);
        fondoNivel3[1].SetActive(Globales.Escenario == 3);

        final = GameObject.Find("final"+Globales.Escenario);
        dlgFin = GameObject.Find("dlg-fin");
        txtFin = GameObject.Find("txt-fin");
        btnFin = GameObject.Find("btn-fin");
        btnVolver = GameObject.Find("btn-volver");
        dlgFin.SetActive(false);
        txtFin.SetActive(false);
        btnFin.SetActive(false);
        btnVolver.SetActive(false);

        tFuego = 0;
        fuego1 = GameObject.Find("fuego1");
        fuego2 = GameObject.Find("fuego2");
        fuego2.SetActive(false);

        alerta = GameObject.Find("alerta");
        alerta.SetActive(false);
        tAlerta = 0;

        nave = GameObject.Find("nave");
        carril = 0;
        yManiobra = Y_CARRILES[carril];
        dirManiobra = iManiobra = 0;

        gemaOk = GameObject.Find("gema-ok");
        gemaKo = GameObject.Find("gema-ko");
        // Starting at the spawn threshold makes the first Update spawn a row straight away.
        xUltimasGemas = 2.52f;
        puntuacion = 0;
        txtPuntuacion = GameObject.Find("txt-puntuacion").GetComponent<Text>();
        txtOrdenes = GameObject.Find("txt-ordenes").GetComponent<Text>();
        ActualizaMarcadores();

        distancia = 0;
        // Round length in rows: 60 to 70 seconds of scrolling divided by the seconds per row. With
        // Velocidad 2, rows come every 3/(2*0.3) = 5 s, so the result is 12 to 14 rows.
        distanciaMax = Mathf.RoundToInt((60 + V_MANIOBRA * Random.value) * Globales.Velocidad * V_GEMAS / DIST_X_GEMAS);
        // Seconds until the finish row spawns, minus 1.5. The first row spawns at time zero, so
        // e.g. (13-1)*3/(2*0.3) = 60, and the warning starts at 58.5 s.
        tInicioAlerta = (distanciaMax - 1) * DIST_X_GEMAS / (Globales.Velocidad * V_GEMAS) - 1.5f;

        frenando = false;
        factorV = 1;

        pausa = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Set by Fin, this stops all movement and input once the round has ended.
        if(pausa)
        {
            return;
        }

        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            // A lane change needs Globales.NumOrdenes presses in one direction; reversing resets
            // the count. With NumOrdenes 3, three Up presses move from lane 0 to lane 1, while Up,
            // Down, Down, Down leaves it in lane 0 with the Down count at 3 and moves it down only
            // if it was above 0.
            if (carril < Y_CARRILES.Length - 1)
            {
                if (dirManiobra < 0)
                {
                    iManiobra = 0;
                }
                dirManiobra = 1;
                if (++iManiobra >= Globales.NumOrdenes)
                {
                    yManiobra = Y_CARRILES[++carril];
                    iManiobra = 0;
                }
            }
        } else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (carril > 0)
            {
                if (dirManiobra > 0)
                {
                    iManiobra = 0;
                }
                dirManiobra = -1;
                if (++iManiobra >= Globales.NumOrdenes)
                {
                    yManiobra = Y_CARRILES[--carril];
                    iManiobra = 0;
                }
            }
        } else if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space only starts braking while the warning is showing; pressed earlier or later it
            // does nothing.
            if(tAlerta > 0)
            {
                frenando = true;
            }
        }

        // MOVIMIENTO NAVE
        float dy = yManiobra - nave.transform.position.y;
        if (dy != 0)
        {
            // The ship moves at most V_MANIOBRA units per second and is clamped so it lands
            // exactly on the lane height instead of overshooting.
            float my = V_MANIOBRA * Time.deltaTime;
            if (dy > 0)
            {
                my = Mathf.Min(my, dy);
            } else
            {
                my = Mathf.Max(-my, dy);
            }
            nave.transform.Translate(new Vector3(0, my, 0));
        }

        // CALCULA FACTOR VELOCIDAD DEVIDO A LA FRENADA
        if (frenando)
        {
            // factorV falls linearly, reaching zero after Globales.TiempoFrenada seconds; reaching
            // zero counts as a successful stop.
            factorV -= Time.deltaTime / Globales.TiempoFrenada;
            if(factorV <= 0)
            {
                factorV = 0;
                Fin(true);
            }
        }

        // MOVIMIENTO GEMAS
        Vector3 vGemas = new Vector3(Globales.Velocidad * factorV * -V_GEMAS * Time.deltaTime, 0, 0);
        // Iterating backwards lets gems be removed from the list without skipping the next one.
        for (int i = gemas.Count-1; i >= 0; i--)
        {
            GameObject gema = gemas[i];
            gema.transform.Translate(vGemas);
            float x = gema.transform.position.x;
            // A gem is discarded once it is fully past the left edge of the screen.
            if (x <= -X_MAX_PANTALLA - MARGEN_GEMA)
            {
                gemas.RemoveAt(i);
                Destroy(gema);
            }
        }

        // TIEMPO DE ALERTA
        if (tInicioAlerta > 0)
        {
            if ((tInicioAlerta -= Time.deltaTime) <= 0)
            {
                // The warning lasts 4 seconds.
                tAlerta = 4;
            }
        }
        if(tAlerta > 0)
        {
            if ((tAlerta -= Time.deltaTime) < 0)
            {
                tAlerta = 0;
            }
            // CeilToInt(5*t) changes every 0.2 s, so the warning blinks: at t = 3.7 it is 19
            // (shown), at t = 3.9 it is 20 (hidden).
            alerta.SetActive(Mathf.CeilToInt(5 * tAlerta) % 2 == 1);
        }

        // NUEVAS GEMAS
        xUltimasGemas += vGemas.x;
        // When the last row has scrolled left of x = 2.52 a new row is placed 3 units further
        // right, keeping rows evenly spaced.
        if (xUltimasGemas <= 2.52f)
        {
            xUltimasGemas += DIST_X_GEMAS;
            distancia++;
            if (distancia >= distanciaMax)
            {
                // The finish object from the scene is added to the scroll list only on the row
                // where the count equals the maximum; later rows add nothing.
                if(distancia == distanciaMax)
                {
                    gemas.Add(final);
                }
            } else
            {
                // numGemasKo counts the bad gems placed in this row. A third one is turned good,
                // so a row never fills all lanes with bad gems.
                int numGemasKo = 0;
                for (int i = 0; i < Y_CARRILES.Length; i++)
                {
                    if (Random.value < 0.5)
                    {
                        // Each lane gets a gem with probability 1/2, and each gem is good or bad
                        // with probability 1/2.
                        bool gemaOk = Random.value < 0.5;
                        if (!gemaOk)
                        {
                            if (++numGemasKo == 3)
                            {
                                gemaOk = true;
                            }
                        }
                        GameObject nuevaGema = Instantiate(gemaOk ? this.gemaOk : this.gemaKo);
                        nuevaGema.transform.SetPositionAndRotation(new Vector3(xUltimasGemas, Y_CARRILES[i], 0), Quaternion.identity);
                        gemas.Add(nuevaGema);
                    }
                }
            }
        }

        // MOVIMIENTO FONDO
        float vFondo = factorV * -V_FONDO * Time.deltaTime;
        fondo1.transform.Translate(new Vector3(vFondo, 0, 0));
        fondo2.transform.Translate(new Vector3(vFondo, 0, 0));
        // When the left tile goes fully off screen it jumps two tile widths right and the
        // references swap, so fondo1 is always the leftmost tile.
        while (fondo1.transform.position.x < -10.24f)
        {
            fondo1.transform.Translate(new Vector3(20.48f, 0, 0));
            GameObject aux = fondo1;
            fondo1 = fondo2;
            fondo2 = aux;
        }

        // ANIMACION FUEGO
        tFuego += Time.deltaTime;
        // The two flame sprites swap every 0.1 s; the loop catches up if a frame took longer than
        // that.
        while(tFuego >= T_FUEGO)
        {
            tFuego -= T_FUEGO;
            bool fuego2Activo = fuego2.activeSelf;
            fuego1.SetActive(fuego2Activo);
            fuego2.SetActive(!fuego2Activo);
        }

        ActualizaMarcadores();
    }

    // Gestiona las colisiones con las gemas
    public void Colision(GameObject gema)
    {
        // Touching the finish object means the ship did not stop in time, so the round is lost.
        if (gema.CompareTag("final"))
        {
            Fin(false);
            return;
        }
        // Good gems add 10 points, and bad gems take away 10, but only if the score would stay at
        // 0 or above.
        if (gema.CompareTag("gemaOk"))
        {
            puntuacion += 10;
        }
        else if(puntuacion >= 10)
        {
            puntuacion -= 10;
        }
        // Removing inside the foreach is followed by an immediate return, so enumeration does not
        // continue over the changed list.
        foreach( GameObject g in gemas)
        {
            if(g == gema)
            {
                gemas.Remove(g);
                Destroy(g);
                return;
            }
        }
    }

    private void ActualizaMarcadores()
    {
        // isVAS switches the on-screen labels between the two languages; both show the orders
        // still needed for the current lane change.
        if (!isVAS) {
            txtPuntuacion.text = "Puntuación\n" + puntuacion;
            txtOrdenes.text = "Órdenes\n" + (Globales.NumOrdenes - iManiobra);
        }
        else {
            txtPuntuacion.text = "Puntuazioa\n" + puntuacion;
            txtOrdenes.text = "Aginduak\n" + (Globales.NumOrdenes - iManiobra);
        }
    }

    private void Fin(bool ganar)
    {
        // Setting pausa makes Update return early, freezing the scene behind the dialog.
        pausa = true;
        dlgFin.SetActive(true);
        txtFin.SetActive(true);
        btnFin.SetActive(true);
        btnVolver.SetActive(true);
        if (!isVAS) {
            if (ganar)
            {
                txtFin.GetComponent<Text>().text = "<size=36>¡Enhorabuena!</size>\nHas conseguido frenar a tiempo.\n\nHas conseguido:\n" + puntuacion + " puntos\n\n¿Puedes mejorar tu puntuación?";
            }
            else
            {
                txtFin.GetComponent<Text>().text = "<size=36>\n¡Vaya!</size>\nNo has podido frenar a tiempo.\nLa nave ha quedado totalmente destruida...";
            }
        }
        else {
            if (ganar)
            {
                txtFin.GetComponent<Text>().text = "<size=36>Zorionak!</size>\nGaraiz frenatzea lortu duzu.\n\nLortutako puntuak:\n" + puntuacion + "\n\nHobetu dezakezu puntuazioa?";
            }
            else
            {
                txtFin.GetComponent<Text>().text = "<size=36>\nHara!</size>\nEzin izan duzu garaiz frenatu. Ontzia txiki-txiki eginda gelditu da...";
            }
        }        
    }

    /// <summary>
    /// Inicio loads the scene named in sceneinicio, while Volver always loads "Inicio10".
    /// </summary>
    public void Inicio()
    {
        SceneManager.LoadScene(sceneinicio);
    }

    public void Volver()
    {
        Application.LoadLevel("Inicio10");
    }

    public void Sonido()
    {
        // Toggles the music and stores the choice in Globales.Sonido so the next scene's Start can
        // respect it.
        AudioSource musica = GameObject.Find("musica").GetComponent<AudioSource>();
        if (!musica.isPlaying)
        {
            musica.Play();
            Globales.Sonido = true;
        }
        else
        {
            musica.Stop();
            Globales.Sonido = false;
        }
    }
}
