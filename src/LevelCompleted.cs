using UnityEngine;

/// <summary>
/// Goal trigger; LevelManager's Update calls Win every frame once the flag is set.
/// </summary>
public class LevelCompleted : MonoBehaviour {

	private LevelManager theLevelManager;

	// Use this for initialization
	void Start () {
		theLevelManager = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			theLevelManager.gameCompleted = true;
		}
	}

}
