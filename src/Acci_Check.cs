/*
 * Sits on a trigger under an AI car and halts that car while another car or a block is inside it.
 * Entries by user or AI cars are counted, and the car resumes only when exits bring the count back
 * to zero. A block instead zeroes the car's velocity and sends it back to its spawn pose.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Acci_Check : MonoBehaviour {
	AI_Car PC;
	int carsInside;
	private void Start()
	{
		PC = this.transform.parent.gameObject.GetComponent<AI_Car> ();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "UserCar") {
			// Enters and exits are both ignored while the AI car's object is inactive.
			if(PC.gameObject.activeSelf)
			{
				carsInside++;
				PC.IsRunnable=false;
				PC.FrontLeftWheel.motorTorque = 0;
				PC.FrontRightWheel.motorTorque = 0;
				PC.RearLeftWheel.motorTorque = 0;
				PC.RearRightWheel.motorTorque = 0;
				PC.FrontLeftWheel.brakeTorque = 30000f;
				PC.FrontRightWheel.brakeTorque = 30000f;
				PC.RearLeftWheel.brakeTorque = 30000f;
				PC.RearRightWheel.brakeTorque = 30000f;
				// The horn plays only when the user car enters; an AI car entering brakes
				// silently.
				GameObject forSound  = GameObject.Find("forSound");
				BGSound myScript = forSound.GetComponent<BGSound> ();
				myScript.HornPlay();

			}
		}
		else if (other.gameObject.tag == "AI_Car") {
			if(PC.gameObject.activeSelf)
			{
				carsInside++;
				PC.IsRunnable=false;
				PC.FrontLeftWheel.motorTorque = 0;
				PC.FrontRightWheel.motorTorque = 0;
				PC.RearLeftWheel.motorTorque = 0;
				PC.RearRightWheel.motorTorque = 0;
				PC.FrontLeftWheel.brakeTorque = 30000f;
				PC.FrontRightWheel.brakeTorque = 30000f;
				PC.RearLeftWheel.brakeTorque = 30000f;
				PC.RearRightWheel.brakeTorque = 30000f;

			}
		}
		else if (other.gameObject.tag == "Blocks") {

			if(PC.gameObject.activeSelf)
			{
				PC.IsRunnable=false;
				PC.GetComponent<Rigidbody>().velocity = Vector3.zero;
				PC.FrontLeftWheel.motorTorque = 0;
				PC.FrontRightWheel.motorTorque = 0;
				PC.RearLeftWheel.motorTorque = 0;
				PC.RearRightWheel.motorTorque = 0;
				PC.FrontLeftWheel.brakeTorque = 30000f;
				PC.FrontRightWheel.brakeTorque = 30000f;
				PC.RearLeftWheel.brakeTorque = 30000f;
				PC.RearRightWheel.brakeTorque = 30000f;

				// ResetMe overwrites this with the starting waypoint when Reset is true; if Reset
				// is false the car stays stopped at waypoint 0.
				PC.curentObj=0;
				PC.ResetMe();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		// The last car leaving the trigger releases only the brakes. RunJeep reapplies motor torque
		// on the next Update. Exiting a block does nothing.
		if (other.gameObject.tag == "AI_Car" || other.gameObject.tag == "UserCar") {
			if(PC.gameObject.activeSelf)
			{
				if (--carsInside == 0)
				{
					PC.IsRunnable=true;
					PC.FrontLeftWheel.brakeTorque = 0;
					PC.FrontRightWheel.brakeTorque = 0;
					PC.RearLeftWheel.brakeTorque = 0;
					PC.RearRightWheel.brakeTorque = 0;
				}

				// The horn is stopped on every car exit, even while other cars remain inside.
				GameObject forSound  = GameObject.Find("forSound");
				BGSound myScript = forSound.GetComponent<BGSound> ();
				myScript.HornStop();
			}
		}
	}
}
