/*
 * Each frame this stretches the RectTransform to the parent's width and sets its height to
 * realheight times the smaller of width/1032 and height/600. A 2064×900 parent gives a factor of
 * 1.5.
 */
using UnityEngine;

public class Header : MonoBehaviour
{
    public RectTransform parentsize;
    public float realwidth;
    public float realheight;
    void Update()
    {
        float widthCheck = parentsize.rect.width / 1032;
        float heightCheck = parentsize.rect.height / 600;
        float bestSize = 0;

        if (widthCheck < heightCheck)
            bestSize = widthCheck;
        else
            bestSize = heightCheck;

        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(parentsize.rect.width, realheight * bestSize);
    }
}
