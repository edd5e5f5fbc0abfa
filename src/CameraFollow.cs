/*
 * Keeps the target at the viewport point given by offset, with the camera's world y set to
 * offset.y. Update eases there with SmoothDamp each frame, and ResetToStartPosition jumps there at
 * once using the same calculation.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public Vector2 offset = new Vector2(0.12f, 0.12f);
	public float dampTime = 0.4f;
	public Transform target;
	
	private Vector3 velocity = Vector3.zero;


	private void Awake()
	{
		// Caps the whole application at 60 frames per second, not just this camera.
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Move the camera straight to its position relative to the target
	/// </summary>
	public void ResetToStartPosition()
	{
		Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);
		// delta is the gap between the target and the world point under the offset viewport spot
		// at the target's depth; moving the camera by it puts the target on that spot.
		Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(offset.x, offset.y, point.z));
		Vector3 destination = transform.position + delta;
		
		destination = new Vector3(destination.x, offset.y, destination.z);

		transform.position = destination;
	}
	
	void Update () 
	{
		Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);
		Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(offset.x, offset.y, point.z));
		Vector3 destination = transform.position + delta;
		
		destination = new Vector3(destination.x, offset.y, destination.z);

		// velocity carries over between frames, as SmoothDamp needs, so easing continues smoothly.
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	}
}
