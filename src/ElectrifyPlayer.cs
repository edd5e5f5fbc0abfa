using UnityEngine;

/// <summary>
/// Hazard that damages the player and marks the loss as electric.
/// </summary>
public class ElectrifyPlayer : MonoBehaviour {

	private LevelManager theLevelManager;
	public int damageToGive;

	// Use this for initialization
	void Start () {
		theLevelManager = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			// These flags are set before damage so Die plays the electric sound and the timer
			// stops.
			theLevelManager.gameLosed=true;
			theLevelManager.electrified=true;
			theLevelManager.HurtPlayer(damageToGive);
		}
	}

}
