/*
 * Loads the scene named by the string passed to CambiarEscena.
 */
using UnityEngine;

public class Botones : MonoBehaviour {
	void Start ()
	{
	}

	public void CambiarEscena (string escena) {
		UnityEngine.SceneManagement.SceneManager.LoadScene(escena);
	}
}
