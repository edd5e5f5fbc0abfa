using UnityEngine;
using UnityEngine.EventSystems;

public class DontDestroyOnLoad : MonoBehaviour
{
	/// <summary>
	/// Static, so the flag survives scene loads and only the first instance is kept.
	/// </summary>
	static bool created = false;

	[Header ("Cursores")]
	public Texture2D normal;
	public Texture2D normalclick;
	public Texture2D hand;
	public Texture2D handclick;

	public Vector2 hotspot = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
		if (!created) {
			// this is the first instance - make it persist
			DontDestroyOnLoad (this.gameObject);
			created = true;
		}
		else {
			// this must be a duplicate from a scene reload - DESTROY!
			Destroy (this.gameObject);
		}
	}

	void Update() {
		// Hand cursor over UI, normal cursor elsewhere, with click variants while the left button
		// is held.
		if (EventSystem.current.IsPointerOverGameObject ()) { // pointer over ui
			if (Input.GetKey (KeyCode.Mouse0)) 
				Cursor.SetCursor (handclick, hotspot, CursorMode.Auto); 
			else 
				Cursor.SetCursor (hand, hotspot, CursorMode.Auto); 
		} else if (Input.GetKey (KeyCode.Mouse0))
			Cursor.SetCursor (normalclick, hotspot, CursorMode.Auto); 
		else 
			Cursor.SetCursor (normal, hotspot, CursorMode.Auto); 

		// Keeps a 4:3 window at the current height every frame, e.g. 768 high gives 1024 wide.
		Screen.SetResolution ((int)(Screen.height * (4.0f / 3.0f)), Screen.height, Screen.fullScreen);
	}
}
