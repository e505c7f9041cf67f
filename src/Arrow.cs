/*
 * Each frame while lookat is set, turns this object toward the first CheckPoint-tagged object,
 * failing that toward the first ParkPlace-tagged one, and otherwise leaves it unchanged.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public bool lookat = true;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (lookat) {
			GameObject checkPointObj = GameObject.FindGameObjectWithTag ("CheckPoint");
			GameObject parkObj = GameObject.FindGameObjectWithTag ("ParkPlace");
			if (checkPointObj) {
				transform.LookAt (checkPointObj.transform);
			} else if (parkObj) {
				transform.LookAt (parkObj.transform);
			} else
				return;
		}
	}
}
