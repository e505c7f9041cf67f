using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level controller, on the object named MainCamera. It shows the checkpoints one at a time,
/// counts the level time, feeds the player's car its speed, runs the parking timer and ends the
/// level in success or failure.
/// </summary>
public class PlayArea : MonoBehaviour
{
    public GameObject UserCar;
    public CarDriver Car_Drive;

    public List<Transform> CurrentCP;
    public int CurrentCheckPoint;

    public Image ParkingBar;
    public Text TurnAround;
    public Text ClearCheckPoint;
    public Canvas levelfailed;

    public int scoreL;
    public int TimeS;

    void Start()
    {
        GetComponent<GameOver>().StartMethod();

        foreach (AI_Car car in FindObjectsOfType<AI_Car>())
        {
            car.StartMethod();
        }

        // CarDriver shows the next checkpoint as each one is passed.
        for (int i = 0; i < CurrentCP.Count; i++)
        {
            CurrentCP[i].gameObject.SetActive(i == 0);
        }

        GameObject go = GameObject.Find("forSound");
        BGSound sc = go.GetComponent<BGSound>();
        sc.playAreaPlay();

        StartCoroutine("LevelClock");
    }

    void Update()
    {
        // In km/h, as AI_Car.RunJeep measures its own speed.
        Car_Drive.speed = UserCar.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
    }

    IEnumerator LevelClock()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            TimeS++;
        }
    }

    IEnumerator PTimer()
    {
        // CarDriver stops this by name when the car moves or leaves the bay.
        ParkingBar.fillAmount = 0;
        while (ParkingBar.fillAmount < 1)
        {
            yield return null;
            ParkingBar.fillAmount += Time.deltaTime / 3;
        }

        StopCoroutine("LevelClock");
        GetComponent<GameOver>().gameover();
    }

    public void LevelFailedGameOver()
    {
        StopCoroutine("LevelClock");

        GameObject go = GameObject.Find("forSound");
        BGSound sc = go.GetComponent<BGSound>();
        sc.bgStop();
        sc.playAreaStop();
        sc.HornB = false;
        sc.HornStop();
        sc.LoseGame.Play();

        levelfailed.enabled = true;
    }

    public void levelUpValueSet()
    {
        int next = PlayerPrefs.GetInt("ParkingPlace") + 1;
        if (next > PlayerPrefs.GetInt("LevelUp"))
        {
            PlayerPrefs.SetInt("LevelUp", next);
        }
    }
}
