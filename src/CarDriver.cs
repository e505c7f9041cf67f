/*
 * Decides each frame whether the player's car has stopped fully inside a parking bay, after
 * clearing every checkpoint and while facing the right way, and it also reacts to crashes and
 * checkpoint triggers. Update runs getHited, which reads the wheel ground hits and the car's yaw
 * and then drives the PlayArea held in PA. It either shows the parking bar and starts PA's PTimer
 * coroutine, or shows the TurnAround or ClearCheckPoint hint. OnTriggerEnter advances
 * PA.CurrentCheckPoint through PA.CurrentCP, and getHited compares that index with the list size.
 * OnCollisionEnter brakes the car and fails the level through PA, then clears levelcompleted and
 * GameFailed so neither the parking check nor another crash runs again.
 */
using System;
using UnityEngine;

public class CarDriver : MonoBehaviour
{
    /// <summary>
    /// These are out targets for WheelCollider.GetGroundHit. They are refilled each frame and only
    /// read once all four calls have returned true.
    /// </summary>
    private WheelHit WheelHitRL;
    private WheelHit WheelHitRR;
    private WheelHit WheelHitFL;
    private WheelHit WheelHitFR;
    /// <summary>
    /// The value is truncated to int before the check, so anything below 2 counts as stopped (1.9
    /// becomes 1). Nothing in this class writes it.
    /// </summary>
    public float speed;

    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RearLeftWheel;
    public WheelCollider RearRightWheel;

    public PlayArea PA;
    /// <summary>
    /// Latch for the parked state: true lets the bay check fire. It is set false once the bar and
    /// PTimer start, so they are not restarted every frame, and set true again when the car leaves
    /// the bay or speeds up.
    /// </summary>
    public bool hited = true;
    /// <summary>
    /// Stays true until a crash in OnCollisionEnter. While it is false getHited does nothing, so
    /// parking can no longer trigger or reset.
    /// </summary>
    private bool levelcompleted = true;
    /// <summary>
    /// Cleared after the first failing collision, so later contacts are ignored.
    /// </summary>
    private bool GameFailed = true;

    void Start()
    {
    }

    void Update()
    {
        getHited();
    }

    /// <summary>
    /// Checks run in this order: level still running, car slow, all four wheels grounded, all four
    /// on a ParkPlace-tagged collider, not already triggered, all checkpoints cleared, then a yaw
    /// window chosen by the saved ParkingPlace. Passing every check shows PA.ParkingBar's parent,
    /// hides TurnAround, starts PTimer and clears hited. Failing the speed or ParkPlace test resets
    /// the UI and the latch.
    /// </summary>
    void getHited()
    {
        if (levelcompleted == true)
        {
            // For example, speed 1.7 becomes 1 and passes, while 2.3 becomes 2 and goes to the
            // reset branch at the bottom.
            if ((int)speed <= 1)
            {
                // The && chain stops at the first wheel without ground contact. There is no else
                // branch here, so a wheel in the air leaves the bar, timer and hints exactly as
                // they were that frame.
                if (FrontLeftWheel.GetGroundHit(out WheelHitFL) && FrontRightWheel.GetGroundHit(out WheelHitFR) && RearLeftWheel.GetGroundHit(out WheelHitRL) && RearRightWheel.GetGroundHit(out WheelHitRR))
                {
                    // collider is only dereferenced after all four GetGroundHit calls succeed.
                    if (WheelHitFL.collider.gameObject.tag == "ParkPlace" && WheelHitFR.collider.gameObject.tag == "ParkPlace" && WheelHitRL.collider.gameObject.tag == "ParkPlace" && WheelHitRR.collider.gameObject.tag == "ParkPlace")
                    {
                        // Once the sequence has triggered, this skips the bay logic. The timer
                        // keeps running until a reset branch re-arms the latch.
                        if (hited == true)
                        {
                            // After the last checkpoint, OnTriggerEnter leaves CurrentCheckPoint
                            // equal to CurrentCP.Count, so equality means every checkpoint has
                            // been passed.
                            if (PA.CurrentCheckPoint == PA.CurrentCP.Count)
                            {

                                // Each ParkingPlace value or group has its own open yaw window,
                                // and eulerAngles.y lies in [0, 360). Inside the window the
                                // parking sequence starts; outside it TurnAround is shown so the
                                // player turns the car. For 5 or 16 the yaw must be strictly
                                // between 270 and 330, so 300 passes and exactly 330 does not.
                                if (PlayerPrefs.GetInt("ParkingPlace") == 5 || PlayerPrefs.GetInt("ParkingPlace") == 16)
                                {
                                    if (transform.rotation.eulerAngles.y > 270f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 330f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else if (PlayerPrefs.GetInt("ParkingPlace") == 6)
                                {
                                    // Open window from 140 to 180 degrees.
                                    if (transform.rotation.eulerAngles.y > 140f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 180f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }


                                else if (PlayerPrefs.GetInt("ParkingPlace") == 7 || PlayerPrefs.GetInt("ParkingPlace") == 19)
                                {
                                    // Open window from 50 to 90 degrees.
                                    if (transform.rotation.eulerAngles.y > 50f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 90f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }


                                else if (PlayerPrefs.GetInt("ParkingPlace") == 10)
                                {
                                    // Both bounds are strict, so a yaw of exactly 0 fails and
                                    // shows TurnAround.
                                    if (transform.rotation.eulerAngles.y > 0f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 50f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else if (PlayerPrefs.GetInt("ParkingPlace") == 11 || PlayerPrefs.GetInt("ParkingPlace") == 12 || PlayerPrefs.GetInt("ParkingPlace") == 23)
                                {
                                    // Open window from 160 to 200 degrees.
                                    if (transform.rotation.eulerAngles.y > 160f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 200f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }


                                else if (PlayerPrefs.GetInt("ParkingPlace") == 13)
                                {
                                    // Open window from 85 to 135 degrees.
                                    if (transform.rotation.eulerAngles.y > 85f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 135f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }
                                else if (PlayerPrefs.GetInt("ParkingPlace") == 14 || PlayerPrefs.GetInt("ParkingPlace") == 24)
                                {
                                    // Open window from 75 to 105 degrees.
                                    if (transform.rotation.eulerAngles.y > 75f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 105f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else if (PlayerPrefs.GetInt("ParkingPlace") == 17 || PlayerPrefs.GetInt("ParkingPlace") == 29)
                                {
                                    // Open window from 100 to 150 degrees.
                                    if (transform.rotation.eulerAngles.y > 100f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 150f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else if (PlayerPrefs.GetInt("ParkingPlace") == 20 || PlayerPrefs.GetInt("ParkingPlace") == 26 || PlayerPrefs.GetInt("ParkingPlace") == 28)
                                {
                                    // This window straddles 0/360, so it is written as an OR. A
                                    // yaw of 10 or 350 passes; 20 or 340 does not.
                                    if (transform.rotation.eulerAngles.y < 20f || transform.rotation.eulerAngles.y > 340f)
                                    {
                                        PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                        PA.TurnAround.enabled = false;
                                        PA.StartCoroutine("PTimer");

                                        hited = false;
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else if (PlayerPrefs.GetInt("ParkingPlace") == 21)
                                {
                                    // Same 140 to 180 degree window as ParkingPlace 6.
                                    if (transform.rotation.eulerAngles.y > 140f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 180f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }


                                else if (PlayerPrefs.GetInt("ParkingPlace") == 22 || PlayerPrefs.GetInt("ParkingPlace") == 27)
                                {
                                    // Open window from 250 to 290 degrees.
                                    if (transform.rotation.eulerAngles.y > 250f)
                                    {
                                        if (transform.rotation.eulerAngles.y < 290f)
                                        {
                                            PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                            PA.TurnAround.enabled = false;
                                            PA.StartCoroutine("PTimer");

                                            hited = false;
                                        }
                                        else
                                        {
                                            PA.TurnAround.enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        PA.TurnAround.enabled = true;
                                    }

                                }

                                else
                                {
                                    // Any ParkingPlace not listed above needs no heading. That
                                    // includes 0, which is returned when the key was never saved.
                                    // The sequence triggers as soon as the car is stopped in the
                                    // bay.
                                    PA.ParkingBar.transform.parent.gameObject.SetActive(true);
                                    PA.StartCoroutine("PTimer");
                                    PA.TurnAround.enabled = false;
                                    hited = false;
                                }
                            }
                            else
                            {
                                // The car is parked but a checkpoint is still pending, so the hint
                                // is shown instead of the timer. The reset branches clear it.
                                PA.ClearCheckPoint.enabled = true;
                            }
                        }
                    }

                    else
                    {
                        // All wheels are grounded but at least one is off the bay, so this undoes
                        // everything the trigger branch set and re-arms hited. StopCoroutine with
                        // a string only stops a coroutine started on PA with the same string,
                        // which is how PTimer is started above.
                        PA.ParkingBar.transform.parent.gameObject.SetActive(false);
                        PA.StopCoroutine("PTimer");
                        PA.TurnAround.enabled = false;
                        PA.ClearCheckPoint.enabled = false;
                        hited = true;

                    }
                }
            }
            else
            {
                // Same reset when the car moves too fast, so driving out and stopping again
                // restarts the sequence from the beginning.
                PA.ParkingBar.transform.parent.gameObject.SetActive(false);
                PA.StopCoroutine("PTimer");
                PA.TurnAround.enabled = false;
                PA.ClearCheckPoint.enabled = false;
                hited = true;

            }
        }
    }

    /// <summary>
    /// All three tags get the same handling, and the first such collision ends the level. The order
    /// matters: levelcompleted is cleared so getHited stops touching the bar, and PTimer is stopped
    /// and the bar hidden before PA.LevelFailedGameOver runs.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (GameFailed == true)
        {
            if (other.gameObject.tag == "GameOver")
            {
                BreakCar();
                // Disabling the GameOver component on PA's object stops that component's Update
                // loop.
                PA.GetComponent<GameOver>().enabled = false;
                levelcompleted = false;
                PA.StopCoroutine("PTimer");
                PA.ParkingBar.transform.parent.gameObject.SetActive(false);
                // The "Collide" resource is spawned at the first contact point with no rotation.
                ContactPoint contact = other.contacts[0];
                Vector3 pos = contact.point;
                Instantiate(Resources.Load("Collide"), pos, Quaternion.identity);
                PA.LevelFailedGameOver();
                GameFailed = false;
            }

            else if (other.gameObject.tag == "AI_Car")
            {
                BreakCar();
                PA.GetComponent<GameOver>().enabled = false;
                levelcompleted = false;
                PA.StopCoroutine("PTimer");
                PA.ParkingBar.transform.parent.gameObject.SetActive(false);
                ContactPoint contact = other.contacts[0];
                Vector3 pos = contact.point;
                Instantiate(Resources.Load("Collide"), pos, Quaternion.identity);
                PA.LevelFailedGameOver();
                GameFailed = false;
            }

            else if (other.gameObject.tag == "Blocks")
            {
                BreakCar();
                PA.GetComponent<GameOver>().enabled = false;
                levelcompleted = false;
                PA.StopCoroutine("PTimer");
                PA.ParkingBar.transform.parent.gameObject.SetActive(false);
                ContactPoint contact = other.contacts[0];
                Vector3 pos = contact.point;
                Instantiate(Resources.Load("Collide"), pos, Quaternion.identity);
                PA.LevelFailedGameOver();
                GameFailed = false;
            }
        }


    }

    /// <summary>
    /// Holds all four wheels with a fixed brake torque. Nothing in this class releases it, so the
    /// car stays braked after a crash.
    /// </summary>
    void BreakCar()
    {
        RearLeftWheel.brakeTorque = 30000;
        RearRightWheel.brakeTorque = 30000;
        FrontLeftWheel.brakeTorque = 30000;
        FrontRightWheel.brakeTorque = 30000;
    }

    /// <summary>
    /// Walks the player along the ordered CurrentCP list. The touched checkpoint is hidden, the
    /// index advanced and the next one shown, so only one is active at a time. When the index
    /// reaches Count nothing is shown, and that is the state getHited checks for.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "CheckPoint")
        {
            // A missing key reads as 0, so the sound plays unless "sound2" has been set to 1.
            int pas = PlayerPrefs.GetInt("sound2");

            if (pas != 1)
            {
                GameObject go = GameObject.Find("forSound");
                BGSound sc = go.GetComponent<BGSound>();
                sc.CPPlay();
            }

            // Hides the checkpoint at the current index, on the assumption that the touched
            // trigger is the active one.
            PA.CurrentCP[PA.CurrentCheckPoint].gameObject.SetActive(false);

            PA.CurrentCheckPoint = PA.CurrentCheckPoint + 1;

            if (PA.CurrentCheckPoint < PA.CurrentCP.Count)
            {

                PA.CurrentCP[PA.CurrentCheckPoint].gameObject.SetActive(true);
            }
            else
            {
                return;
            }
        }
    }
}
