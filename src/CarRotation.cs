/*
 * Spins the object about its own up axis at rotationDegreesAmount degrees per second while rotate1
 * is true. Start resets Time.timeScale to 1 so the scaled deltaTime is not zero.
 */
using UnityEngine;

public class CarRotation : MonoBehaviour
{
    public float rotationDegreesPerSecond = 10f;
    public float rotationDegreesAmount = 20f;
    void Start()
    {
        Time.timeScale = 1f;
    }

    private float totalRotation = 10f;
    private float degreesPerSecond = 20f;
    public bool rotate1 = true;

    void Update()
    {
        if (rotate1 == true)
        {
            Spin();
        }
    }

    void Spin()
    {
        transform.RotateAround(transform.position, transform.up, Time.deltaTime * rotationDegreesAmount);
        totalRotation += Time.deltaTime * degreesPerSecond;
    }
}
