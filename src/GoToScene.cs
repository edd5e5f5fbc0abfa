/*
 * Shows the splash image for three seconds, then fades its alpha out and destroys it. The static
 * timer is then left at 5, so later loads of the scene destroy the image at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToScene : MonoBehaviour
{
	public static float fadeTimer = 3f;
	public GameObject main;

	void Update() {
		if (fadeTimer <= 0) {
			main.GetComponent<Image> ().color = new Color (main.GetComponent<Image>().color.r, main.GetComponent<Image>().color.g, main.GetComponent<Image>().color.b, main.GetComponent<Image>().color.a - Time.deltaTime);
			if (main.GetComponent<Image> ().color.a <= 0) {
				// 5 is above the countdown range, so the final else branch removes the splash on
				// every later Update in this run.
				fadeTimer = 5;
				Destroy (main.gameObject);
			}
		} else if (fadeTimer <= 3) {
			fadeTimer -= Time.deltaTime;
		} else
			Destroy (main.gameObject);
	}

	public void gotoScene( string sceneName )
	{
		Application.LoadLevel(sceneName);
	}

	public void gotoQuit()
	{
		Application.Quit();
	}
}
