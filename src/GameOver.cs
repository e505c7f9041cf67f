/*
 * Scores a finished parking level, saves per-place records in PlayerPrefs and animates the results
 * panel. StartMethod must run first: it caches the ParkingPlace key suffix, derives starscore from
 * PlayArea.scoreL and hides the canvas. gameover then reads the elapsed time from PlayArea,
 * updates BestTime, StarScore, Stars and BestScore, and starts four display coroutines. Each
 * coroutine sets its flag when it finishes. Update waits for all four, calls showIV on the "Add"
 * object's script once, and clears the flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOver : MonoBehaviour
{
    public Text YourScore;
    public Text BestScore;
    public Text BestTime;
    public Canvas levelcompleted;
    private int scoresecond;

    public RawImage stars;
    public Texture[] starsT;

    private int starscore;
    private int scoreH;


    private int parkingPlace;


    private bool starsShown;
    private bool scoreShown;
    private bool bestScoreShown;
    private bool bestTimeShown;


    public void StartMethod()
    {
        // This is the suffix for every per-place key; place 7 uses "BestTime7".
        parkingPlace = PlayerPrefs.GetInt("ParkingPlace");

        GameObject go = GameObject.Find("MainCamera");
        PlayArea PA = go.GetComponent<PlayArea>();

        // For example, scoreL 5 gives a starscore of 20.
        starscore = PA.scoreL * 2 + 10;

        levelcompleted.enabled = false;
    }

    void Update()
    {
        if (starsShown == true && scoreShown == true && bestScoreShown == true && bestTimeShown == true)
        {
            GameObject go = GameObject.Find("Add");
            GoogleMobileAdsDemoScript sc = go.GetComponent<GoogleMobileAdsDemoScript>();

            sc.showIV();

            starsShown = false;
            scoreShown = false;
            bestScoreShown = false;
            bestTimeShown = false;

        }
    }

    public void gameover()
    {
        GameObject go = GameObject.Find("forSound");
        BGSound sc = go.GetComponent<BGSound>();
        sc.bgStop();
        sc.playAreaStop();
        sc.HornB = false;
        sc.HornStop();

        GameObject mainCamera = GameObject.Find("MainCamera");
        PlayArea PA = mainCamera.GetComponent<PlayArea>();


        PA.levelUpValueSet();

        scoresecond = PA.TimeS;

        string aString = "" + parkingPlace;


        int savedBestTime = PlayerPrefs.GetInt("BestTime" + aString);


        // A stored 0 means there is no record yet, so the first time is saved directly. After
        // that, only a smaller time replaces it.
        if (savedBestTime == 0)
        {
            PlayerPrefs.SetInt("BestTime" + aString, scoresecond);
        }
        if (scoresecond < savedBestTime)
        {
            PlayerPrefs.SetInt(("BestTime" + aString), scoresecond);
        }

        // With starscore 20, threeStarTime is 10 and halfinthalf is 5. So 0–10 seconds earns 3
        // stars, 11–15 earns 2, and anything slower earns 1. StarScore per place only ever rises,
        // while Stars holds this run's result for StarImages.
        int threeStarTime = starscore / 2;
        int halfinthalf = threeStarTime / 2;

        if (scoresecond <= threeStarTime)
        {
            if (PlayerPrefs.GetInt("StarScore" + aString) < 3)
            {
                PlayerPrefs.SetInt("StarScore" + aString, 3);
            }
            PlayerPrefs.SetInt("Stars", 3);
        }
        else if (scoresecond <= (threeStarTime + halfinthalf))
        {
            if (PlayerPrefs.GetInt("StarScore" + aString) < 2)
            {
                PlayerPrefs.SetInt("StarScore" + aString, 2);
            }
            PlayerPrefs.SetInt("Stars", 2);
        }
        else
        {
            if (PlayerPrefs.GetInt("StarScore" + aString) < 1)
            {
                PlayerPrefs.SetInt("StarScore" + aString, 1);
            }
            PlayerPrefs.SetInt("Stars", 1);
        }

        // Stars are multiplied in only when scoreL exceeds 2. Starscore 20 with 3 stars gives
        // (int)(20·3·8.76) = 525; otherwise the score is (int)(20·8.76) = 175.
        if (PA.scoreL > 2)
        {
            int stars1 = PlayerPrefs.GetInt("Stars");
            scoreH = (int)(starscore * stars1 * 8.76f);
            if (scoreH > PlayerPrefs.GetInt("BestScore" + aString))
            {
                PlayerPrefs.SetInt("BestScore" + aString, scoreH);
            }
        }

        else
        {
            scoreH = (int)(starscore * 8.76f);

            if (scoreH > PlayerPrefs.GetInt("BestScore" + aString))
            {
                PlayerPrefs.SetInt("BestScore" + aString, scoreH);
            }
        }

        StartCoroutine("StarImages");
        StartCoroutine("ScoreTimer");
        StartCoroutine("BestScoreTimer");
        StartCoroutine("BestTimer");

        // The canvas is enabled after the counters start, so they animate while the panel is
        // visible.
        levelcompleted.GetComponentInChildren<Animation>().Play();
        levelcompleted.enabled = true;
    }

    IEnumerator StarImages()
    {
        int stars1 = PlayerPrefs.GetInt("Stars");

        // Shows one texture per earned star, 0.7 s apart, so starsT needs at least as many entries
        // as stars.
        for (int i = 0; i < stars1; i++)
        {
            stars.texture = starsT[i];

            int soundimage = PlayerPrefs.GetInt("soundImage");
            if (soundimage != 1)
            {
                GameObject go = GameObject.Find("forSound");
                BGSound sc = go.GetComponent<BGSound>();
                sc.StarSoundPlay();
            }


            yield return new WaitForSeconds(0.7f);
        }

        starsShown = true;

        StopCoroutine("StarImages");
    }

    IEnumerator ScoreTimer()
    {
        // The loop adds 212 plus its own increment, so it counts in steps of 213. For 525 it shows
        // 0, 213 and 426, then the exact value after the loop.
        for (int i = 0; i <= scoreH; i++)
        {
            yield return new WaitForSeconds(0.01f);
            YourScore.text = i.ToString();
            i = i + 212;
        }

        YourScore.text = scoreH.ToString();

        scoreShown = true;

        StopCoroutine("ScoreTimer");
    }

    IEnumerator BestScoreTimer()
    {
        string aString = "" + parkingPlace;
        int k = PlayerPrefs.GetInt("BestScore" + aString);

        for (int i = 0; i <= k; i++)
        {
            yield return new WaitForSeconds(0.01f);
            BestScore.text = i.ToString();
            i = i + 212;
        }

        BestScore.text = k.ToString();

        bestScoreShown = true;

        StopCoroutine("BestScoreTimer");
    }

    IEnumerator BestTimer()
    {
        string aString = "" + parkingPlace;
        int k = PlayerPrefs.GetInt("BestTime" + aString);

        // For 75 s this gives 1 minute 15 seconds. The first loop ticks through the minutes, then
        // the second counts seconds 00–15 beside the final minute value.
        int minutes = k / 60;
        int seconds = k % 60;

        for (int i = 0; i < minutes; i++)
        {
            yield return new WaitForSeconds(0.1f);
            BestTime.text = i.ToString("00") + ":";
        }

        for (int i = 0; i <= seconds; i++)
        {
            yield return new WaitForSeconds(0.01f);
            BestTime.text = minutes.ToString("00") + ":" + i.ToString("00");
        }

        bestTimeShown = true;

        StopCoroutine("BestTimer");
    }
}
