using UnityEngine;

/// <summary>
/// One-shot hazard that destroys itself after hurting the player.
/// </summary>
public class HurtPlayer : MonoBehaviour {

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
			theLevelManager.HurtPlayer(damageToGive);
			Destroy(gameObject);
		}
	}

}
