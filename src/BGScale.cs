/*
 * Every frame, resizes this RectTransform to the current width and height of parentsize.
 */
using UnityEngine;

public class BGScale : MonoBehaviour {

	public RectTransform parentsize;
	void Update () {
		this.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2(parentsize.rect.width,parentsize.rect.height);
	}

}
