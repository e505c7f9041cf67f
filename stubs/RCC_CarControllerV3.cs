// Stand-in for the outside RCC_CarControllerV3 car-controller package: no vehicle physics, only the
// engine switch and the inputs that the game's scripts set.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public float gasInput;
    public float brakeInput;
    public float steerInput;

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }
}
