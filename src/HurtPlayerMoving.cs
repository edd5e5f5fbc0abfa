/*
 * When an object tagged Player enters this trigger, deals damageToGive through the LevelManager
 * and destroys the assigned Parent object, not this component's own object.
 */
using UnityEngine;

public class HurtPlayerMoving : MonoBehaviour {

	private LevelManager theLevelManager;
	private MovingObjects theMovingObject;
	public int damageToGive;

	public GameObject Parent;

	// Use this for initialization
	void Start () {
		theLevelManager = FindObjectOfType<LevelManager>();
		theMovingObject = FindObjectOfType<MovingObjects>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			theLevelManager.HurtPlayer(damageToGive);
			Destroy(Parent);
		}
	}

}
