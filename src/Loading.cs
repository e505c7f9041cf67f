using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Image LevelSCR;
    AsyncOperation ASY;
    float COUNTER = 0;
    public Text countertxt;


    private void Start()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 left from gameplay would stall the
        // counter.
        Time.timeScale = 1;
        ASY = Application.LoadLevelAsync("PlayArea");

        GameObject go = GameObject.Find("Add");
        GoogleMobileAdsDemoScript sc = go.GetComponent<GoogleMobileAdsDemoScript>();
        sc.HideBannerAds();
        // Holds the loaded scene back until the counter reaches 100.
        ASY.allowSceneActivation = false;

        StartCoroutine("StartCounter");
    }

    IEnumerator StartCounter()
    {
        // The percentage counts ticks of at least 0.01 seconds each, not load progress.
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            COUNTER++;

            LevelSCR.fillAmount = COUNTER / 100;

            countertxt.text = "" + COUNTER + "%";

            if (COUNTER >= 100)
            {
                StopCoroutine("StartCounter");
                ASY.allowSceneActivation = true;
            }
        }
    }
}
