/*
 * Returns to the start scene, through scenename in Inicio or a fixed scene name in Volver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Victoria : MonoBehaviour {
	
	public string scenename = "Inicio09";

    public void Inicio() {
		SceneManager.LoadScene(scenename);
	}

    public void Volver()
    {
		Application.LoadLevel("Inicio09");
    }
}
