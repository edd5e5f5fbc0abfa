/*
 * Makes the camera trail its target along x only, keeping its own height and depth, and leading
 * the target by followAhead on one side.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject target;
	public float followAhead;
	public float smoothing;

	private Vector3 targetPosition;

	// Use this for initialization
	void Start () {
		
	}

	private void Update () {
		targetPosition = new Vector3(target.transform.position.x, transform.position.y, transform.position.z);
		// A positive x scale puts the goal followAhead to the right of the target; zero or
		// negative puts it to the left.
		if(target.transform.localScale.x > 0f){
			targetPosition = new Vector3(targetPosition.x + followAhead, targetPosition.y, targetPosition.z);
		}else{
			targetPosition = new Vector3(targetPosition.x - followAhead, targetPosition.y, targetPosition.z);
		}
		// Each frame closes smoothing times frame time of the gap; e.g. smoothing 5 at 60 fps
		// closes about 8% per frame.
		transform.position = Vector3.Lerp(transform.position, targetPosition, smoothing * Time.deltaTime);
	}
}
