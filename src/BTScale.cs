using UnityEngine;
using UnityEngine.UI;

public class BTScale : MonoBehaviour {

	public RectTransform parentsize;
	public float realwidth;
	public float realheight;
	

	

	void Update () {
		// Scales the design size by the smaller axis ratio, so the element fits both ways.
		// Example: parent 2064x900 gives 2 and 1.5, so 1.5 is used.
		float f1 = (float)parentsize.rect.width/1032.0f;
		float f2 = (float)parentsize.rect.height/600.0f;
		float ratio = 0.0f;
		if (f1 < f2) {
			ratio = f1;
		} else {
			ratio = f2;
		}
		this.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2(realwidth * ratio,realheight * ratio);

	}

}
