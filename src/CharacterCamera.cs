/*
 * Pulls this object back to the local position it had when enabled. Each physics step moves it
 * toward that spot at 5 units per second and slows the rigidbody's linear and angular velocity
 * toward zero; a drift of more than two units ends in a jump.
 */
using UnityEngine;

public class CharacterCamera : MonoBehaviour {
	public Transform thisCamera;
	public enum CamState{Normal,Cover,};
	public CamState camState;
	public Transform NormalPoint;
	public Transform CoverPoint;

	bool inAnimation;
	Vector3 lastPos;
	Vector3 lastRot;
	Vector3 desiredPosition;
	bool inLerp;
	private float startTime;
	private float journeyLength ;
	private Vector3 startPos;
	Transform target;
	public Rigidbody myRigidbody;

	void OnEnable()
	{
		// The target spot is whatever local position the object holds at the moment it is enabled.
		desiredPosition = transform.localPosition;
	}
	void FixedUpdate () {
		if (transform.localPosition != desiredPosition) {
			//If camera isn't in position, move it towards desired pos.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, desiredPosition, 5 * Time.deltaTime);
			myRigidbody.velocity= Vector3.MoveTowards (myRigidbody.velocity, Vector3.zero,2* Time.deltaTime);
			myRigidbody.angularVelocity= Vector3.MoveTowards (myRigidbody.angularVelocity, Vector3.zero,2* Time.deltaTime);
			// A squared distance above 4 means more than 2 units away. The jump keeps the stored y
			// and z but puts x at 0, not at the stored x.
			if ((transform.localPosition - desiredPosition).sqrMagnitude > 4f) {
				if(target==null)target = GameManager.instance.player.transform;
				transform.localPosition = new Vector3(0,desiredPosition.y,desiredPosition.z);
				
			}
		}
	}
}
