/*
 * Loads the scene named in scenename when Jugar is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Inicio : MonoBehaviour {
	
	public string scenename = "Robot09";
	
	// Public methods
	public void Jugar() {
		SceneManager.LoadScene(scenename);
	}
}
