using UnityEngine;

/// <summary>
/// Pickup that adds its value to the level count and removes itself on contact.
/// </summary>
public class Coin : MonoBehaviour {

	private LevelManager theLevelManager;

	public int coinValue;

	// Use this for initialization
	void Start () {
		theLevelManager = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D other){
		// Only objects tagged Player collect it.
		if(other.tag == "Player"){
			theLevelManager.AddCoins(coinValue);
			Destroy(gameObject);
		}
	}

}
