/*
 * Moves objectToMove back and forth between startPoint and endPoint at moveSpeed units per second,
 * and destroys this component's own object when something tagged Player enters its trigger.
 */
using UnityEngine;

public class MovingObjects : MonoBehaviour {

	public GameObject objectToMove;
	public Transform startPoint;
	public Transform endPoint;
	public float moveSpeed;
	public Vector3 currentTarget;

	private LevelManager theLevelManager;
	private HurtPlayerMoving theHurtPlayerMoving;

	// Use this for initialization
	void Start () {
		currentTarget = endPoint.position;
		theLevelManager = FindObjectOfType<LevelManager>();
		theHurtPlayerMoving = FindObjectOfType<HurtPlayerMoving>();

	}

	// Update is called once per frame
	void Update () {
		MoveObject();

	}


	public void MoveObject () {

		objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, currentTarget, moveSpeed * Time.deltaTime);

		// MoveTowards lands exactly on the target once it is within reach, so an exact match
		// detects arrival and turns the object back.
		if(objectToMove.transform.position==endPoint.position){
			currentTarget=startPoint.position;
		}

		if(objectToMove.transform.position==startPoint.position){
			currentTarget=endPoint.position;
		}
	}


	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			Destroy(gameObject);
		}
	}

}
