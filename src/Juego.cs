/*
 * Runs a four-phase reaction game: butterflies appear one at a time, and the player presses left
 * or right (arrow keys, or left and right mouse buttons) to catch them on their side. Each
 * reaction time is stored per phase, shown in a results dialog after every eight butterflies, and
 * laid out in a PDF report. Update is a timer-driven loop gated by pausa, and every dialog sets
 * pausa through Pausa so the butterfly and the leaf freeze with it. Start must find all the named
 * scene objects before it calls Reinicia, which goes back to phase 1 with five tries.
 */
using UnityEngine;

using sharpPDF;
using sharpPDF.Enumerators;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.Globalization;

public class Juego : MonoBehaviour {
	/// <summary>
	/// Seconds the net stays after a press; Update also times the net's swing against it.
	/// </summary>
	private const float tiempoRed=1.0f;

	/// <summary>
	/// Panels "Fase 1" to "Fase 4", at index fase-1; the phase dialog shows only the current one.
	/// </summary>
	private GameObject[] fases = new GameObject[4];
	private int fase;

	/// <summary>
	/// Remaining tries; a miss with none left opens the ko dialog instead of lowering it further.
	/// </summary>
	private int intentos;
	/// <summary>
	/// Catches in the current phase; reset when the phase dialog closes.
	/// </summary>
	private int atrapadas;

	private bool pausa;

	private GameObject dialogos;
	private GameObject dialogoFase;
	private GameObject dialogoResultados;
	private GameObject dialogoFin;
	private GameObject dialogoKo;
	private GameObject botonJugar;
	private GameObject red;

	private Text textoIntentos;
	private Text textoTiempoReaccion;

	private Mariposa mariposaAmarilla;
	private Mariposa mariposaRoja;
	private Mariposa mariposaAzul;
	private Hoja hoja;

	/// <summary>
	/// Row fase-1, column butterfly 0-7: a time such as "0,50s", red X markup for a miss, or "-"
	/// when the butterfly left unanswered.
	/// </summary>
	private string[,] tiempos = new string[4,8];
	/// <summary>
	/// Static, so it is shared beyond this instance; EscribePdf sets it after a write, and Start
	/// and Reinicia clear it.
	/// </summary>
	public static bool pdfgenerado;

	private Mariposa mariposaActual;
	/// <summary>
	/// 0 amarilla, 1 roja, 2 azul; a press on 2 never counts as a catch.
	/// </summary>
	private int tipoMariposa;
	private int numMariposasFase;

	/// <summary>
	/// tUltimaMariposa counts seconds since the current butterfly appeared and so is the reaction
	/// time; tProximaMariposa is when its window ends.
	/// </summary>
	private float tUltimaMariposa;
	private float tProximaMariposa;
	private float tUltimaHoja;
	private float tProximaHoja;

	/// <summary>
	/// Net countdown; any positive value makes Update do nothing but animate the net.
	/// </summary>
	private float tRed;

	void Start () {
		dialogos = GameObject.Find("Diálogos");
		dialogoFase = GameObject.Find("Diálogo fase");
		dialogoResultados = GameObject.Find("Diálogo resultados");
		dialogoFin = GameObject.Find("Diálogo fin");
		dialogoKo = GameObject.Find("Diálogo ko");
		for(int i=0;i<4;i++)
			fases[i]=GameObject.Find("Fase "+(i+1));
		botonJugar=GameObject.Find("Botón Jugar");

		red=GameObject.Find("Red");

		textoIntentos=GameObject.Find("Intentos").GetComponent<Text>();
		textoTiempoReaccion=GameObject.Find("Tiempo reacción").GetComponent<Text>();

		mariposaAmarilla=GameObject.Find("Mariposa amarilla").GetComponent<Mariposa>();
		mariposaRoja=GameObject.Find("Mariposa roja").GetComponent<Mariposa>();
		mariposaAzul=GameObject.Find("Mariposa azul").GetComponent<Mariposa>();
		hoja=GameObject.Find("Hoja").GetComponent<Hoja>();

		pdfgenerado=false;
		// Reinicia uses the references found above, so it must come after them.
		Reinicia();
	}

	public void Reinicia () {
		mariposaAmarilla.Finaliza();
		mariposaRoja.Finaliza();
		mariposaAzul.Finaliza();
		hoja.Finaliza();
		mariposaActual=null;
		red.SetActive(false);

		// The first butterfly comes after 2 s and the first leaf after 1.5 s.
		fase=1;
		numMariposasFase=0;
		tUltimaMariposa=0;
		tProximaMariposa=2;
		tUltimaHoja=0;
		tProximaHoja=1.5f;
		tRed=0;
		pdfgenerado=false;
		//Intentos
		intentos=5;
		textoIntentos.text="Intentos "+intentos;
		textoTiempoReaccion.text="";
		// Opens the phase 1 dialog, which pauses play until Jugar is called.
		DialogoFase(true);
	}

	public void Pausa (bool pausa) {
		this.pausa=pausa;
		if(mariposaActual!=null)
			mariposaActual.Pausa(pausa);
		hoja.Pausa(pausa);
	}

	public void Sale () {
		SceneManager.LoadScene("MenuScene");
	}

	public void Sonido () {
		AudioSource musica=GameObject.Find("musica").GetComponent<AudioSource>();
		if(!musica.isPlaying) musica.Play();
		else musica.Stop();
	}

	public void AbrePdf () {
		// On WebGL the in-memory PDF string is used as the source of an iframe in a new browser
		// window; elsewhere EscribePdf writes and opens the file itself.
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			string dataString=EscribePdf();
			Application.ExternalEval ("window.open().document.write('<iframe src=\"" + dataString +"\" frameborder=\"0\" style=\"border:0;top:0px;left:0px;bottom:0px;right:0px;width:100%;height:100%;\" allowfullscreen></iframe>')");
		} else EscribePdf();
	}
	
	private void DialogoFase (bool estado) {
		if(estado) {
			dialogos.SetActive(true);
			dialogoFase.SetActive(true);
			dialogoResultados.SetActive(false);
			dialogoFin.SetActive(false);
			dialogoKo.SetActive(false);
			// Shows only the panel for the current phase.
			for(int i=1;i<=4;i++)
				fases[i-1].SetActive(i==fase);
			Pausa(true);
		} else {
			dialogos.SetActive(false);
			// Resetting here makes each phase's catch count start from zero.
			atrapadas=0;
			Pausa(false);
		}
	}

	private void DialogoResultados (bool estado) {
		if(estado) {
			dialogos.SetActive(true);
			dialogoFase.SetActive(false);
			dialogoResultados.SetActive(true);
			dialogoFin.SetActive(false);
			dialogoKo.SetActive(false);
			// This runs after fase has moved on, so row fase-2 is the phase just finished; the
			// Replace turns "0,50s" into "0,50 s " to space the list.
			string resultado="<size=30>Resultados</size>\n\n¡Felicidades, has atrapado "+atrapadas+" mariposas!\nTu tiempo de reacción ha sido:\n\n";
			for(int i=0;i<8;i++)
				resultado+="<color=#79c942>"+(i+1)+".</color> "+tiempos[fase-2,i].Replace("s"," s ");
			GameObject.Find("Texto").GetComponent<Text>().text=resultado;
			Pausa(true);
		} else {
			dialogos.SetActive(false);
			Pausa(false);
		}
	}

	public void Jugar () {
		DialogoFase(false);
	}

	public void CierraResultados () {
		DialogoResultados(false);
		// fase is already one past the finished phase, so 5 means all four are done and the end
		// dialog follows.
		if(fase<=4) DialogoFase(true);
		else DialogoFin(true);
	}

	private void DialogoFin (bool estado) {
		if(estado) {
			dialogos.SetActive(true);
			dialogoFase.SetActive(false);
			dialogoResultados.SetActive(false);
			dialogoFin.SetActive(true);
			dialogoKo.SetActive(false);
			Pausa(true);
		} else {
			dialogos.SetActive(false);
			Pausa(false);
		}
	}

	private void DialogoKo (bool estado) {
		if(estado) {
			dialogos.SetActive(true);
			dialogoFase.SetActive(false);
			dialogoResultados.SetActive(false);
			dialogoFin.SetActive(false);
			dialogoKo.SetActive(true);
			Pausa(true);
		} else {
			dialogos.SetActive(false);
			Pausa(false);
		}
	}

	/// <summary>
	/// Rounds to hundredths and uses a comma decimal mark, e.g. 0.5 gives "0,50s", 1 gives "1,00s"
	/// and 1.234 gives "1,23s".
	/// </summary>
	private string FormateaTiempo (float tiempo) {
		float tr=Mathf.Round(tiempo*100);
		return (tr/100).ToString("0.00", CultureInfo.InvariantCulture)
			.Replace(".", ",")+"s";
	}

	void Update () {
		if(pausa) return;

		// While the net is shown, nothing else runs.
		if(tRed>0) {
			tRed-=Time.deltaTime;
			if(tRed<=0) {
				tRed=0;
				// mariposaActual is set here, because tRed only becomes positive after a press on
				// a live butterfly.
				mariposaActual.Finaliza();
				mariposaActual=null;
				red.SetActive(false);
			} else {
				// With tiempoRed 1, escala is 0 at tRed 1, 0.75 at 0.9 and 1 from 0.8 down, so the
				// net turns from 0 to 90 degrees in the first 0.2 s and holds there.
				float escala=Mathf.Clamp01((tRed-tiempoRed*.8f)/(tiempoRed*.2f));
				escala=1-escala*escala;
				red.transform.eulerAngles=new Vector3(0,0,90*escala);
			}
			return;
		}

		// From phase 3 on, a leaf starts every 4 to 7 s on a random side.
		if(fase>2) {
			if(tUltimaHoja<tProximaHoja) tUltimaHoja+=Time.deltaTime;
			else {
				tUltimaHoja=0;
				tProximaHoja=4+3*UnityEngine.Random.value;
				hoja.Inicia(UnityEngine.Random.value<.5f);
			}
		}

		// Until the window ends, a press on a live butterfly is judged; after it the net takes
		// over Update, so only the first press counts.
		if(tUltimaMariposa<tProximaMariposa) {
			tUltimaMariposa+=Time.deltaTime;
			if(mariposaActual!=null) {
				bool pulsaDerecha=Input.GetKeyDown(KeyCode.RightArrow) || Input.GetMouseButtonDown(1);
				bool pulsaIzquierda=Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetMouseButtonDown(0);
				if(pulsaDerecha || pulsaIzquierda) {
					// acierto is true when the pressed side matches the butterfly's side.
					bool acierto=mariposaActual.izquierda ? pulsaIzquierda : pulsaDerecha;
					string tiempo;
					// An azul butterfly is always a miss, as is a press on the wrong side.
					if(tipoMariposa!=2 && acierto) {
						tiempo=FormateaTiempo(tUltimaMariposa);
						atrapadas++;
					} else {
						tiempo="<color=red>X</color>";
						// With tries left, a miss costs one; at zero the ko dialog opens.
						if(intentos>0) {
							intentos--;
							textoIntentos.text="Intentos "+intentos;
						} else {
							DialogoKo(true);
						}
					}
					// numMariposasFase was raised when the butterfly appeared, so
					// numMariposasFase-1 is its column; the same string goes to the on-screen
					// text.
					tiempos[fase-1,numMariposasFase-1]=textoTiempoReaccion.text=tiempo;
					red.SetActive(true);
					// A catch puts the net just right of the butterfly; a miss puts it at a fixed
					// point on the pressed side.
					red.transform.position=acierto ? 
						new Vector3(mariposaActual.transform.position.x+.5f,mariposaActual.transform.position.y,mariposaActual.transform.position.z) 
						: 
						new Vector3(pulsaDerecha ? 3 : -3,1,0);
					tRed=tiempoRed;
					// Only a caught butterfly stops; a missed one keeps moving until the net is
					// gone.
					if(acierto) mariposaActual.Pausa(true);
				} 
			}
			return;
		}
		// The window ended with no press: record "-" and hide the butterfly. Raising
		// tProximaMariposa by one leaves tUltimaMariposa about a second short of it, which becomes
		// the gap before the next butterfly.
		if(mariposaActual!=null) {
			mariposaActual.Finaliza();
			mariposaActual=null;
			tiempos[fase-1,numMariposasFase-1]=textoTiempoReaccion.text="-";
			tUltimaMariposa+=Time.deltaTime;
			tProximaMariposa++;
			return;
		}

		tUltimaMariposa=0;
		// After eight butterflies the phase ends: fase moves on before the results dialog, which
		// reads row fase-2.
		if(numMariposasFase==8) {
			fase++;
			numMariposasFase=0;
			tProximaMariposa=2;
			DialogoResultados(true);
			return;
		}

		// Phases 1 and 3 scale the random value by 2 and phases 2 and 4 by 3, so phases 2 and 4
		// add azul (2) to amarilla (0) and roja (1).
		tipoMariposa=Mathf.FloorToInt((fase==1 || fase==3 ? 2 : 3)*UnityEngine.Random.value);
		mariposaActual=tipoMariposa==0 ? mariposaAmarilla : tipoMariposa==1 ? mariposaRoja : mariposaAzul;
		// Butterflies start on the left only from phase 3, and then half the time.
		mariposaActual.Inicia(fase>2 && UnityEngine.Random.value<.5f);
		// Phases 1 and 2 give a 4 s window; phases 3 and 4 give 1 to 10 s.
		tProximaMariposa=fase<3 ? 4 : 1+9*UnityEngine.Random.value;
		numMariposasFase++;
	}

	private string EscribePdf () {
		pdfDocument document=new pdfDocument("Resultados","Reflejos",false);

		// Portrait A4 in points, 842 high by 596 wide.
		pdfPage page1=document.addPage(842,596);
		page1.addText("Resultados",40,730,predefinedFont.csHelveticaBold,26,new pdfColor(predefinedColor.csBlack));

		byte[] fondo=(Resources.Load("fondo-pdf") as TextAsset).bytes;
		// Background image 1754 pixels high by 1240 wide, scaled to fill the page.
		page1.addImage(fondo,1754,1240,0,0,842,596);

		// The phases form a 2x2 grid: odd phases go in the left column (x 113), and phases 1 and 2
		// on the upper row, 216 points from the top. y counts from the top and is turned into a
		// PDF coordinate by page1.height-y; each row moves down 23 points, and the average goes
		// below the eight times.
		for(int n=1;n<=4;n++) {
			float tMedio=0;
			int numTiempos=0;
			int x=n%2>0 ? 113 : 382;
			int y=n<3 ? 216 : 554;
			for (int i=0; i<8; i++) {
				page1.addText((i+1).ToString(),x,page1.height-y,predefinedFont.csHelveticaBold,14,new pdfColor(predefinedColor.csBlack));
				string s=tiempos[n-1,i];
				string str;
				int ix;
				// A miss starts with '<' from its color markup and prints as x, and "-" prints as
				// is; a time is parsed back by turning the comma into a dot and added to the mean.
				if(s[0]=='<') {
					str="x";
					ix=x+95;
				} else if(s=="-") {
					str="-";
					ix=x+96;
				} else {
					str=s.Replace("s"," s");
					ix=x+78;
					tMedio+=float.Parse(s.Replace(",",".").Replace("s",""),System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
					numTiempos++;
				}
				page1.addText(str,ix,page1.height-y,predefinedFont.csHelveticaBold,14,new pdfColor(predefinedColor.csBlack));
				y+=23;
			}
			// The mean covers caught times only, e.g. 0,40s and 0,60s give "0,50 s"; with none it
			// prints x.
			page1.addText(numTiempos>0 ? FormateaTiempo(tMedio/numTiempos).Replace("s"," s") : "x",numTiempos>0 ? x+78 : x+95,page1.height-y,predefinedFont.csHelveticaBold,14,new pdfColor(predefinedColor.csBlack));
		}

		string dataString="";
		// The file is written only on the first call of each game; later calls still open the
		// desktop path. WebGL keeps no file, so there the PDF is built on every call.
		if(!pdfgenerado || Application.platform == RuntimePlatform.WebGLPlayer) {
			// Check the platform to set the action accordingly
			if(Application.platform == RuntimePlatform.WindowsEditor) {
				// Create a file
				document.createPDF("borra_esto.pdf");
			} else if(Application.platform == RuntimePlatform.WindowsPlayer) {
				// Create a file
				try {
					document.createPDF (Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)+"/resultados.pdf");
				} catch (Exception) {
					// If writing to the desktop throws, the method returns before opening the file
					// or setting pdfgenerado.
					return dataString;
				}
			} else {
				dataString=document.createPDFmemory();
			}
		}
		try {
			// Open the file
			Application.OpenURL("file:///"+Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"/resultados.pdf");
		} catch {}
		pdfgenerado=true;
		return dataString;
	} 
}
