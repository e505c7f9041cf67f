/*
 * Follows the player's chosen car with a chase camera and switches between view presets from UI
 * buttons. Awake reads the car index from the UserCar preference, activates only that car, hands
 * it to PlayArea and starts its engine. FixedUpdate records the heading to follow and widens the
 * field of view with speed. LateUpdate eases toward that heading and height and places the camera
 * behind the car, while each button sets offset, height and distance and highlights its own icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarCamera : MonoBehaviour {
	public GameObject[] UserCar;
	public float distance = 6.4f;
	public float height = 1.4f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	public float zoomRacio = 0.5f;
	public float DefaultFOV = 60.0f;
	public float speed=5.0f;
	private Vector3 rotationVector;
	private float wantedAngle;
	public int angle;
	public float myHeight;
	public RawImage Up;
	public RawImage Down;
	public RawImage Left;
	public RawImage Right;
	public RawImage Middle;
	public RawImage Eye;
	public Texture[] UpT;
	public Texture[] DownT;
	public Texture[] LeftT;
	public Texture[] RightT;
	public Texture[] MiddleT;
	public Texture[] EyeT;
	public Camera[] CarFrontCam;
	int carIndex;
	// Use this for initialization
	void Awake(){
		
		// The stored index must lie within UserCar; the same preference later picks the front
		// camera in EyeClick.
		carIndex = PlayerPrefs.GetInt("UserCar");
		foreach (GameObject CarObj in UserCar) {
			CarObj.SetActive (false);
		}

		UserCar [carIndex].SetActive (true);
		GetComponent<PlayArea> ().UserCar = UserCar[carIndex];
		GetComponent<PlayArea> ().Car_Drive = UserCar[carIndex].GetComponent<CarDriver> ();
		UserCar [carIndex].GetComponent<RCC_CarControllerV3> ().KillOrStartEngine ();
		// Down is shown selected at start, matching the default angle of 0.
		Down.texture = DownT [1];
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		this.transform.position = UserCar [carIndex].transform.position;
		this.transform.rotation = UserCar [carIndex].transform.rotation;
	}
	void LateUpdate()
	{
		wantedAngle = rotationVector.y + angle;
		float wantedHeight = UserCar [carIndex].transform.position.y + height;
		float currentAngle = transform.localEulerAngles.y;
		myHeight = transform.position.y;
		// Both blends use fixedDeltaTime in a per-frame callback, so each frame closes a fixed
		// share of the gap: with a 0.02 s step, 3 × 0.02 × 5 = 0.3 of the remaining angle.
		currentAngle = Mathf.LerpAngle (currentAngle, wantedAngle, rotationDamping * Time.fixedDeltaTime * speed);
		myHeight = Mathf.Lerp (myHeight, wantedHeight, heightDamping * Time.fixedDeltaTime * speed);
		Quaternion currentRotation = Quaternion.Euler (0, currentAngle, 0);
		transform.position = UserCar [carIndex].transform.position;
		// Stepping back along the eased heading puts the camera behind the car for angle 0 and in
		// front of it for 180; height is then replaced by the eased value.
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3 (transform.position.x, myHeight, transform.position.z);
		transform.LookAt (UserCar [carIndex].transform);
	}

	void FixedUpdate () 
	{
		// Reversing faster than 0.5 along the car's own forward axis turns the heading by 180
		// degrees, so the camera trails the direction of travel.
		if (UserCar [carIndex].transform.InverseTransformDirection (UserCar [carIndex].GetComponent<Rigidbody> ().velocity).z < -0.5) {
			rotationVector.y = UserCar [carIndex].transform.eulerAngles.y + 180;
		} else {
			rotationVector.y = UserCar [carIndex].transform.eulerAngles.y;
		}

		float carSpeed = UserCar [carIndex].GetComponent<Rigidbody> ().velocity.magnitude;
		// At 20 m/s the default 60 plus 20 × 0.5 gives a 70 degree view.
		GetComponent<Camera> ().fieldOfView = DefaultFOV + carSpeed * zoomRacio;
	}

	void BTSound()
	{

		int S = PlayerPrefs.GetInt ("sound1");
		// The click sound plays only when the sound1 preference is 0.
		if (S == 0) {
			GameObject forSound  = GameObject.Find("forSound");
			BGSound myScript = forSound.GetComponent<BGSound> ();
			myScript.BTEffect();
		}
	}
	public void UpClick()
	{
		BTSound ();
		Up.texture = UpT [1];
		Down.texture = DownT [0];
		Left.texture = LeftT [0];
		Right.texture = RightT [0];
		Middle.texture = MiddleT [0];
		Eye.texture = EyeT [0];
		height = 2.7f;
		distance = 6f;
		// An offset of 180 places the camera in front of the car, looking back at it.
		angle = 180;
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		GetComponent<Camera> ().enabled = true;
	}

	public void DownClick()
	{
		BTSound ();
		Up.texture = UpT [0];
		Down.texture = DownT [1];
		Left.texture = LeftT [0];
		Right.texture = RightT [0];
		Middle.texture = MiddleT [0];
		Eye.texture = EyeT [0];
		height = 2.7f;
		distance = 6f;
		angle = 0;
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		GetComponent<Camera> ().enabled = true;
	}

	public void LeftClick()
	{
		BTSound ();
		Up.texture = UpT [0];
		Down.texture = DownT [0];
		Left.texture = LeftT [1];
		Right.texture = RightT [0];
		Middle.texture = MiddleT [0];
		Eye.texture = EyeT [0];
		height = 2.7f;
		distance = 6f;
		angle = 90;
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		GetComponent<Camera> ().enabled = true;
	}

	public void RightClick()
	{
		BTSound ();
		Up.texture = UpT [0];
		Down.texture = DownT [0];
		Left.texture = LeftT [0];
		Right.texture = RightT [1];
		Middle.texture = MiddleT [0];
		Eye.texture = EyeT [0];
		height = 2.7f;
		distance = 6f;
		angle = 270;
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		GetComponent<Camera> ().enabled = true;
	}

	public void MiddleClick()
	{
		BTSound ();
		Up.texture = UpT [0];
		Down.texture = DownT [0];
		Left.texture = LeftT [0];
		Right.texture = RightT [0];
		Middle.texture = MiddleT [1];
		Eye.texture = EyeT [0];
		// A height of 10 at half a unit back gives a nearly overhead view; angle keeps its
		// previous preset.
		height = 10.0f;
		distance = .5f;
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		GetComponent<Camera> ().enabled = true;
	}

	public void EyeClick()
	{
		BTSound ();
		Up.texture = UpT [0];
		Down.texture = DownT [0];
		Left.texture = LeftT [0];
		Right.texture = RightT [0];
		Middle.texture = MiddleT [0];
		Eye.texture = EyeT [1];
		foreach (Camera camObj in CarFrontCam) {
			camObj.enabled = false;
		}
		// Only the chosen car's front camera is enabled and this camera is turned off; every other
		// preset turns it back on.
		CarFrontCam [PlayerPrefs.GetInt ("UserCar")].enabled = true;
		GetComponent<Camera> ().enabled = false;
	}
}
