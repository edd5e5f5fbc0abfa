using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu scene helper that loads a scene by name.
/// </summary>
public class MenuControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The scene must be included in the build.
	/// </summary>
	public void LoadScene (string sceneName) {
		SceneManager.LoadScene(sceneName);
	}
}
