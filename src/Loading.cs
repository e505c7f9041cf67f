/*
 * Loads the "PlayArea" scene in the background with activation held back, hides banner ads, and
 * fills LevelSCR on a timer. The counter rises by one per 0.01 s wait, so it ignores load
 * progress; at 100, activation is allowed. timeScale is reset to 1 first because WaitForSeconds
 * uses scaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Image LevelSCR;
    AsyncOperation sceneLoad;
    float counter = 0;
    public Text countertxt;


    private void Start()
    {
        Time.timeScale = 1;
        sceneLoad = Application.LoadLevelAsync("PlayArea");

        GameObject go = GameObject.Find("Add");
        GoogleMobileAdsDemoScript sc = go.GetComponent<GoogleMobileAdsDemoScript>();
        sc.HideBannerAds();
        sceneLoad.allowSceneActivation = false;

        StartCoroutine("StartCounter");
    }

    IEnumerator StartCounter()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            counter++;

            LevelSCR.fillAmount = counter / 100;

            countertxt.text = "" + counter + "%";

            if (counter >= 100)
            {
                StopCoroutine("StartCounter");
                sceneLoad.allowSceneActivation = true;
            }
        }
    }
}
