/*
 * Scales realwidth and realheight by the smaller of parentsize's ratios to a 1032 by 600
 * reference, keeping the element's aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTScale : MonoBehaviour {

	public RectTransform parentsize;
	public float realwidth;
	public float realheight;
	

	

	void Update () {
		float widthRatio = parentsize.rect.width/1032.0f;
		float heightRatio = parentsize.rect.height/600.0f;
		float ratio = 0.0f;
		// A 2064 by 900 parent gives ratios 2 and 1.5, so 1.5 is used.
		if (widthRatio < heightRatio) {
			ratio = widthRatio;
		} else {
			ratio = heightRatio;
		}
		this.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2(realwidth * ratio,realheight * ratio);

	}

}
