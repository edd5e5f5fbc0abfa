using UnityEngine;
using UnityEngine.SceneManagement;

public class InicioCtrl : MonoBehaviour {
	
	public string scenename = "Seleccion10";
	
	// Use this for initialization
	void Start () {
		
		// Title music is stopped when sound is off; a "musica" object must exist in the scene.
		if (!Globales.Sonido) {
			GameObject goMusica = GameObject.Find("musica");
			AudioSource source = goMusica.GetComponent<AudioSource>();
			source.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// Public methods
	public void Jugar() {
		
		// Guardar el tiempo de la música para que la siguiente escena la coja por donde va
		if (Globales.Sonido) {
			GameObject goMusica = GameObject.Find("musica");
			AudioSource source = goMusica.GetComponent<AudioSource>();
			// Stores the music time so the next scene can resume where the title track was.
			Globales.PosMusicaTitulo = source.time;
		}
		
		SceneManager.LoadScene(scenename);
	}
}
