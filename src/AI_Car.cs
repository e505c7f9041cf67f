/*
 * Drives a computer car around a loop of waypoints using four wheel colliders. StartMethod must
 * run first: it records the spawn pose, builds the waypoint list and starts the stuck check. Only
 * after that does Update steer and apply torque each frame, while Acci_Check switches IsRunnable
 * and the brakes from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AI_Car : MonoBehaviour {
	public float speed;
	public float distance;
	public float maxTroque = 20f;
	public float TurnSpeed = 6f;
	public float MaxSpeed = 25f;
	public Vector3 centerofMass1;
	public Rigidbody MyCarRB;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;

	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	private float topSpeed = 25f;
	private float decelerationTorque = 100f;
	private float maxsteer = 50f;
	private List<Transform> path;
	public Transform pathGroup;
	public int curentObj;
	private float ResetTime = 10f;
	public bool Reset = true;
	public bool IsRunnable;
	private Vector3 MyOldPosition;
	private Quaternion MyOldRotation;
	private Vector3 MyLastPosition;
	int startWaypoint;

	public void StartMethod()
	{
		MyOldPosition = transform.position;
		MyOldRotation = transform.rotation;
		MyCarRB.centerOfMass = centerofMass1;
		GetPath ();
		IsRunnable = true;
		MyLastPosition = transform.position;
		StartCoroutine ("AccidentCheck");
		startWaypoint = curentObj;
	}

	void Update () 
	{

		if (IsRunnable) {
			GetSteer ();
			RunJeep ();
		}
	}

	void GetPath()
	{
		Transform[] pathTransform = pathGroup.GetComponentsInChildren<Transform> ();
		path = new List<Transform> ();

		for (int i = 0; i < pathTransform.Length; i++) {
			// GetComponentsInChildren includes pathGroup itself, so it is skipped. Children
			// follow in hierarchy order.
			if (pathTransform [i] != pathGroup) {
				path.Add (pathTransform [i]);
			}
		}
	}

	void GetSteer()
	{
		// The target is taken at the car's own height, so a waypoint's elevation does not shrink
		// the sideways share of the vector.
		Vector3 RelativeVector = transform.InverseTransformPoint (path [curentObj].position.x, transform.position.y, path [curentObj].position.z);
		// Steering scales the lateral offset over distance: a target straight ahead gives 0, one
		// directly right gives +50 degrees, one directly left -50.
		float newSteer = maxsteer * (RelativeVector.x/RelativeVector.magnitude);
		FrontLeftWheel.steerAngle = newSteer;
		FrontRightWheel.steerAngle = newSteer;
		if (RelativeVector.magnitude <= distance)
        {
            // This frame's steering already used the old waypoint; the new one is aimed at from
            // the next Update.
            curentObj++;
		}
		if (curentObj >= path.Count) {
			curentObj=0;
		}



		// Within 5 units of the current waypoint the limit drops to TurnSpeed, so the car slows
		// near each turn point.
		if (RelativeVector.magnitude <= 5) {
			topSpeed = TurnSpeed;
		} else{
			topSpeed = MaxSpeed;
		}
	}

	void RunJeep()
	{
		// m/s times 3.6 gives km/h, so the default limit of 25 is passed above about 6.9 m/s.
		speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
			if (speed <= topSpeed) {
				RearLeftWheel.motorTorque = maxTroque;
				RearRightWheel.motorTorque = maxTroque;
				RearLeftWheel.brakeTorque = 0;
				RearRightWheel.brakeTorque = 0;
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
			}
			else
			{
				RearLeftWheel.motorTorque = -1;
				RearRightWheel.motorTorque = -1;
				RearLeftWheel.brakeTorque = decelerationTorque;
				RearRightWheel.brakeTorque = decelerationTorque;

			}
	}

	public void ResetMe(){

		if (Reset) {
			transform.position = MyOldPosition;
			transform.rotation = MyOldRotation;
			curentObj = startWaypoint;
            IsRunnable = true;
		}
	}

	IEnumerator AccidentCheck()
	{
		while (true) { 
			// Position is rounded to two decimals, so 12.344 and 12.336 both read as 12.34 and
			// count as not moving. This also fires while Acci_Check holds the car stopped, and
			// ResetMe then sets it running again.
			yield return new WaitForSeconds (ResetTime);
			double x = System.Math.Round (transform.position.x, 2);
			double z = System.Math.Round (transform.position.z, 2);
			double lastX = System.Math.Round (MyLastPosition.x,2);
			double lastZ = System.Math.Round (MyLastPosition.z,2);
			if (lastX == x && lastZ == z) {
				ResetMe ();
			}
			MyLastPosition = transform.position;
		}
	}

	public void BreakCar()
	{
		// RunJeep rewrites brake torque on each Update while IsRunnable is true, so this hold
		// lasts only while the car is not runnable.
		RearLeftWheel.brakeTorque = 30000f;
		RearRightWheel.brakeTorque = 30000f;
		FrontLeftWheel.brakeTorque = 30000f;
		FrontRightWheel.brakeTorque = 30000f;
	}
}
