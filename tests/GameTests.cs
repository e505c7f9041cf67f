/*
 * Each test starts the game with Program.Run, passing a list of step strings, and some feed
 * further steps through Program.Step. It then checks the resulting state through the Scenes
 * fields, named scene objects, audio sources and PlayerPrefs. The constructor wipes PlayerPrefs
 * before every test, so saved results never carry from one test to the next. Within a single test,
 * later Run calls keep what earlier runs saved; LevelCompleteSums depends on this. The helpers
 * Level, Playing and Wheels build step lists and read back sound and wheel state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Unity stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the start, as the README runs it, then reads the scene and
/// PlayerPrefs. One test for each job first, then the rules that the jobs rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test case, so this DeleteAll runs before every test and
    /// each one starts with no saved scores, times or unlocked level.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// The arguments of a level at a parking place, its three checkpoints passed, then the steps.
    /// </summary>
    static string[] Level(int place, params string[] steps)
    {
        // For example, Level(5, "park:300") gives "ParkingPlace=5", three "checkpoint" steps, then
        // "park:300", so parking happens with every checkpoint already cleared.
        return new[] { "ParkingPlace=" + place, "checkpoint", "checkpoint", "checkpoint" }.Concat(steps).ToArray();
    }

    static bool Playing(string source)
    {
        // The search covers the children of the object named forSound and matches on the child's
        // name; Single throws when no source or more than one source has that name, so a missing
        // sound fails the test instead of reading as silent.
        return GameObject.Find("forSound").transform.GetComponentsInChildren<AudioSource>().Single(s => s.gameObject.name == source).isPlaying;
    }

    static WheelCollider[] Wheels(Component car)
    {
        return car.transform.GetComponentsInChildren<WheelCollider>();
    }

    [Fact]
    public void LoadingCountsToFullHidesTheBannerAndOpensPlayArea()
    {
        Program.Run();

        Assert.Equal("100%", Scenes.Counter.text);
        Assert.Equal(1f, Scenes.LoadingBar.fillAmount);
        Assert.True(Scenes.LoadingAds.bannerHidden);
        Assert.True(Scenes.PA);
    }

    [Fact]
    public void UiSizesFollowTheScreen()
    {
        Program.Run("screen:2064x900");

        // The header spans the full 2064 width, and the background covers the whole 2064 by 900
        // screen.
        Assert.Equal(new[] { 150f, 150f }, new[] { Scenes.Pedal.sizeDelta.x, Scenes.Pedal.sizeDelta.y });
        Assert.Equal(new[] { 2064f, 120f }, new[] { Scenes.Header.sizeDelta.x, Scenes.Header.sizeDelta.y });
        Assert.Equal(new[] { 2064f, 900f }, new[] { Scenes.Background.sizeDelta.x, Scenes.Background.sizeDelta.y });
    }

    [Fact]
    public void ShowroomCarTurnsTwentyDegreesASecondAboutItsUpAxis()
    {
        Program.Run();

        // The loading screen ran 101 frames of 0.02 seconds.
        Assert.Equal(20 * 101 * 0.02f, Scenes.Showroom.eulerAngles.y, 0.01f);
        // An up vector with y of 1 means the turn is pure yaw, with no tilt.
        Assert.Equal(1f, Scenes.Showroom.up.y, 0.001f);
    }

    [Fact]
    public void OneSoundHolderSurvivesTheSceneChangeAndPlaysItsSounds()
    {
        Program.Run("checkpoint", "view:up", "sensor:UserCar");

        // Exactly one BGSound may exist after the scene change, and it must be the instance on
        // forSound.
        Assert.Single(Object.FindObjectsOfType<BGSound>());
        Assert.Same(BGSound.Instance, GameObject.Find("forSound").GetComponent<BGSound>());
        Assert.True(Playing("PlayAreaSd") && Playing("PointCollect") && Playing("BTSound") && Playing("Horn"));

        Program.Step("unsensor:UserCar");
        // Leaving the sensor stops the horn while the other sounds keep playing.
        Assert.False(Playing("Horn"));

        // The crash stops the music and sets HornB false, which silences the next horn.
        Program.Step("crash:Blocks");
        Program.Step("sensor:UserCar");
        Assert.False(Playing("PlayAreaSd"));
        Assert.True(Playing("LoseGame"));
        Assert.False(Playing("Horn"));
    }

    [Fact]
    public void ChosenCarIsDrivenAndTheCameraChasesIt()
    {
        Program.Run("UserCar=1", "drive:10", "wait:1");

        GameObject car = Scenes.View.UserCar[1];
        Assert.False(Scenes.View.UserCar[0].activeSelf);
        Assert.True(car.activeSelf);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.Same(car, Scenes.PA.UserCar);
        Assert.Same(car.GetComponent<CarDriver>(), Scenes.PA.Car_Drive);
        // 36 is 10 times 3.6, a drive speed of 10 converted at the m/s to km/h factor.
        Assert.Equal(36f, Scenes.PA.Car_Drive.speed, 0.01f);
        Assert.Equal(65f, Scenes.View.GetComponent<Camera>().fieldOfView, 0.01f);
        // The chase camera sits 6.4 behind the car along z.
        Assert.Equal(car.transform.position.z - 6.4f, Scenes.View.transform.position.z, 0.01f);

        Program.Step("drive:-5");
        Program.Step("wait:2");
        // After the car reverses, the camera swings round to face back along z and moves to the
        // car's other side; the looser tolerances allow for the motion still settling after two
        // seconds.
        Assert.Equal(180f, Scenes.View.transform.eulerAngles.y, 0.5f);
        Assert.Equal(car.transform.position.z + 6.4f, Scenes.View.transform.position.z, 0.05f);
    }

    [Fact]
    public void ViewButtonsMarkTheViewAndMoveTheCamera()
    {
        Program.Run("UserCar=1", "view:left");

        CarCamera view = Scenes.View;
        // The pressed view button shows element 1 of its texture pair, and the other buttons show
        // element 0.
        Assert.Same(view.LeftT[1], view.Left.texture);
        Assert.Same(view.DownT[0], view.Down.texture);
        Assert.Equal(new[] { 90f, 2.7f, 6f }, new[] { view.angle, view.height, view.distance });
        Assert.True(Playing("BTSound"));

        Program.Step("view:middle");
        Assert.Equal(new[] { 90f, 10f, 0.5f }, new[] { view.angle, view.height, view.distance });

        Program.Step("view:eye");
        // The eye view renders through the car's front camera and switches the chase camera off.
        Assert.True(view.CarFrontCam[1].enabled);
        Assert.False(view.GetComponent<Camera>().enabled);
        Assert.Same(view.EyeT[1], view.Eye.texture);
    }

    [Theory]
    [InlineData("press:acc", 1, 0, 0)]
    [InlineData("press:brake", 0, 1, 0)]
    [InlineData("press:left", 0, 0, -1)]
    [InlineData("press:right", 0, 0, 1)]
    public void PedalsDriveTheChosenCarsController(string press, float gas, float brake, float steer)
    {
        Program.Run("UserCar=1", press);

        RCC_CarControllerV3 controller = Scenes.View.UserCar[1].GetComponent<RCC_CarControllerV3>();
        // Each press sets one input; steering left is -1 and right is +1.
        Assert.Equal(new[] { gas, brake, steer }, new[] { controller.gasInput, controller.brakeInput, controller.steerInput });

        // For example, "press:acc" becomes "release:acc", and all three inputs must fall back to
        // 0.
        Program.Step(press.Replace("press", "release"));
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { controller.gasInput, controller.brakeInput, controller.steerInput });
    }

    [Fact]
    public void CheckpointsShowOneAtATimeInOrder()
    {
        Program.Run();

        // Only the first of the three checkpoints is active at the start, and PointCollect stays
        // silent until one is passed.
        Assert.Equal(new[] { true, false, false }, Scenes.PA.CurrentCP.Select(c => c.gameObject.activeSelf));
        Assert.False(Playing("PointCollect"));

        Program.Step("checkpoint");
        Assert.Equal(new[] { false, true, false }, Scenes.PA.CurrentCP.Select(c => c.gameObject.activeSelf));
        Assert.Equal(1, Scenes.PA.CurrentCheckPoint);
        Assert.True(Playing("PointCollect"));
    }

    [Fact]
    public void ParkingFillsTheBarWhenRightAndHintsOrCancelsOtherwise()
    {
        Program.Run(Level(5, "park:300", "wait:1"));
        Assert.True(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);
        // One second of a correct parking fills about a third of the bar, which fits the 3.1
        // seconds below completing the level.
        Assert.InRange(Scenes.PA.ParkingBar.fillAmount, 0.3f, 0.4f);

        Program.Step("drive:3");
        // Moving the car hides the bar.
        Assert.False(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);

        Program.Step("park:300");
        Program.Step("wait:3.1");
        Assert.True(Scenes.Complete.levelcompleted.enabled);

        // Without the three checkpoints, parking shows ClearCheckPoint and no bar.
        Program.Run("ParkingPlace=5", "park:300");
        Assert.True(Scenes.PA.ClearCheckPoint.enabled);
        Assert.False(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void LevelCompleteSavesAndCountsUpTheResult()
    {
        Program.Run(Level(5, "park:300", "wait:8"));

        // Three seconds of parking gives a time of 3. The score of 525 is three stars at 175 each,
        // and LevelUp is the place plus one.
        Assert.Equal(3, PlayerPrefs.GetInt("BestTime5"));
        Assert.Equal(3, PlayerPrefs.GetInt("StarScore5"));
        Assert.Equal(525, PlayerPrefs.GetInt("BestScore5"));
        Assert.Equal(6, PlayerPrefs.GetInt("LevelUp"));
        Assert.Equal(new[] { "525", "525", "00:03" }, new[] { Scenes.Complete.YourScore.text, Scenes.Complete.BestScore.text, Scenes.Complete.BestTime.text });
        Assert.Same(Scenes.Complete.starsT[2], Scenes.Complete.stars.texture);
        Assert.True(Playing("StarSound"));
        // Completing the level shows exactly one interstitial.
        Assert.Equal(1, GameObject.Find("Add").GetComponent<GoogleMobileAdsDemoScript>().interstitialsShown);
    }

    [Theory]
    [InlineData("GameOver")]
    [InlineData("AI_Car")]
    [InlineData("Blocks")]
    public void CrashFailsTheLevelOnceAndNoParkingCompletesAfter(string tag)
    {
        Program.Run(Level(5, "crash:" + tag, "crash:" + tag, "park:300", "wait:4"));

        // Every wheel of the player's car is held at 30000 brake torque.
        Assert.All(Wheels(Scenes.PA.Car_Drive), wheel => Assert.Equal(30000f, wheel.brakeTorque));
        // The second crash spawns no second Collide effect.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Collide(Clone)");
        Assert.True(Scenes.PA.levelfailed.enabled);
        Assert.False(Scenes.Complete.enabled);
        // After the crash, the later parking starts no timer and completes nothing, so LevelUp
        // keeps its cleared value of 0.
        Assert.Equal(0, Scenes.PA.TimeS);
        Assert.False(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);
        Assert.False(Scenes.Complete.levelcompleted.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelUp"));
    }

    [Fact]
    public void AiCarDrivesItsWaypointsInALoop()
    {
        Program.Run();

        // At index 0 it steers toward the first waypoint, 15 right and 5 ahead: 50 * 15 / 15.8.
        Assert.Equal(47.43f, Scenes.Ai.FrontLeftWheel.steerAngle, 0.01f);
        string[] waypoints = { "ai:-30,1,0", "ai:-30,29,0", "ai:-59,30,0", "ai:-60,1,0" };
        for (int i = 0; i < waypoints.Length; i++)
        {
            Program.Step(waypoints[i]);
            // The index goes 1, 2, 3, then wraps to 0 after the fourth waypoint.
            Assert.Equal((i + 1) % 4, Scenes.Ai.curentObj);
        }
        // Back at index 0, the car is under full drive torque of 20.
        Assert.Equal(20f, Scenes.Ai.RearLeftWheel.motorTorque);
    }

    [Fact]
    public void AiSensorHaltsItsCarWhileACarIsInside()
    {
        Program.Run("sensor:UserCar");

        Assert.False(Scenes.Ai.IsRunnable);
        // Every wheel of the AI car gets no motor torque and 30000 brake torque.
        Assert.All(Wheels(Scenes.Ai), wheel => Assert.Equal(new[] { 0f, 30000f }, new[] { wheel.motorTorque, wheel.brakeTorque }));
        Assert.True(Playing("Horn"));

        Program.Step("unsensor:UserCar");
        Assert.True(Scenes.Ai.IsRunnable);
        // When the car leaves, the brakes release.
        Assert.Equal(0f, Scenes.Ai.FrontLeftWheel.brakeTorque);
        Assert.False(Playing("Horn"));

        Program.Step("sensor:AI_Car");
        Assert.False(Scenes.Ai.IsRunnable);
        // An AI car in the sensor also halts it, but only the user car sounds the horn.
        Assert.False(Playing("Horn"));
    }

    [Fact]
    public void ArrowPointsAtTheShownCheckpointThenTheBay()
    {
        Program.Run("checkpoint");
        // The second checkpoint lies 20 right and 40 ahead of the arrow.
        Assert.Equal(26.57f, Scenes.Arrow.eulerAngles.y, 0.01f);

        Program.Step("checkpoint");
        Program.Step("checkpoint");
        // Once all three checkpoints are passed, the arrow points at the bay, 90 degrees.
        Assert.Equal(90f, Scenes.Arrow.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void ParkingHeadingRanges()
    {
        // Bounds are exclusive.
        Program.Run(Level(5, "park:270"));
        // A heading of 270 lies on place 5's bound, so the car is told to turn around and no bar
        // appears.
        Assert.True(Scenes.PA.TurnAround.enabled);
        Assert.False(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);

        // Places 20, 26 and 28 wrap through 0.
        foreach (int heading in new[] { 350, 10 })
        {
            Program.Run(Level(26, "park:" + heading));
            // Both 350 and 10 fall inside place 26's range.
            Assert.True(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);
        }

        // An unlisted place accepts any heading.
        Program.Run(Level(2, "park:123", "wait:1"));
        Assert.True(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);

        // One wheel off the bay cancels the timer.
        Scenes.PA.Car_Drive.RearLeftWheel.ground = Scenes.Road;
        // Three seconds would complete the level if all four wheels stayed on the bay.
        Program.Step("wait:3");
        Assert.False(Scenes.PA.ParkingBar.transform.parent.gameObject.activeSelf);
        Assert.False(Scenes.Complete.levelcompleted.enabled);
    }

    [Fact]
    public void LevelCompleteSums()
    {
        // scoreL 5: up to 10 seconds earns 3 stars, up to 15 earns 2, then 1.
        Program.Run(Level(5, "wait:8", "park:300", "wait:8"));
        Assert.Equal(2, PlayerPrefs.GetInt("Stars"));
        // 8 seconds of waiting plus 3 of parking gives 11, which is 2 stars, and 2 at 175 each is
        // 350.
        Assert.Equal(11, PlayerPrefs.GetInt("BestTime5"));
        Assert.Equal(350, PlayerPrefs.GetInt("BestScore5"));
        Program.Run(Level(5, "wait:13", "park:300", "wait:8"));
        // 13 plus 3 is 16, over 15, so 1 star.
        Assert.Equal(1, PlayerPrefs.GetInt("Stars"));

        // Best time only falls, star count and best score only rise.
        Assert.Equal(new[] { 11, 2, 350 }, new[] { PlayerPrefs.GetInt("BestTime5"), PlayerPrefs.GetInt("StarScore5"), PlayerPrefs.GetInt("BestScore5") });
        Program.Run(Level(5, "park:300", "wait:8"));
        // The 3-second run improves all three keys.
        Assert.Equal(new[] { 3, 3, 525 }, new[] { PlayerPrefs.GetInt("BestTime5"), PlayerPrefs.GetInt("StarScore5"), PlayerPrefs.GetInt("BestScore5") });
        Assert.Equal(6, PlayerPrefs.GetInt("LevelUp"));

        // Per place; a lower place does not lower the unlocked one.
        Program.Run(Level(3, "wait:8", "park:300", "wait:8"));
        // Place 3 saves under its own keys, and LevelUp stays at 6 rather than dropping to 4.
        Assert.Equal(new[] { 11, 2, 350 }, new[] { PlayerPrefs.GetInt("BestTime3"), PlayerPrefs.GetInt("StarScore3"), PlayerPrefs.GetInt("BestScore3") });
        Assert.Equal(3, PlayerPrefs.GetInt("BestTime5"));
        Assert.Equal(6, PlayerPrefs.GetInt("LevelUp"));

        // With scoreL of 2 or less, read when the level completes, stars are left out: 20 * 8.76.
        Program.Run(Level(7, "park:70"));
        // scoreL is changed after parking starts but before completion, which shows the value is
        // read at completion; 20 times 8.76 is 175.2, shown as 175.
        Scenes.PA.scoreL = 2;
        Program.Step("wait:8");
        Assert.Equal("175", Scenes.Complete.YourScore.text);
    }

    [Theory]
    [InlineData("sound1", "BTSound")]
    [InlineData("sound2", "PointCollect")]
    [InlineData("soundImage", "StarSound")]
    public void EachSoundKeySilencesOnlyItsOwnSound(string key, string silenced)
    {
        Program.Run(Level(5, key + "=1", "view:up", "park:300", "wait:4"));

        foreach (string source in new[] { "BTSound", "PointCollect", "StarSound" })
        {
            // Setting one key silences that sound alone; the other two still play.
            Assert.Equal(source != silenced, Playing(source));
        }
    }

    [Fact]
    public void AiCarSpeedLimitsAndStuckReset()
    {
        // Far from a waypoint the limit is MaxSpeed, 25 km/h: 8 m/s is over it, 6 m/s is not.
        Program.Run("ai:-45,-20,8");
        // 25 km/h is about 6.94 m/s. Over the limit, the car gets motor torque -1 and brake torque
        // 100, and under it gets drive torque 20 and no brake.
        Assert.Equal(new[] { -1f, 100f }, new[] { Scenes.Ai.RearLeftWheel.motorTorque, Scenes.Ai.RearLeftWheel.brakeTorque });
        Program.Step("ai:-45,-20,6");
        Assert.Equal(new[] { 20f, 0f }, new[] { Scenes.Ai.RearLeftWheel.motorTorque, Scenes.Ai.RearLeftWheel.brakeTorque });

        // Within 5 m of the waypoint it is TurnSpeed, 6 km/h, so 2 m/s brakes.
        Program.Step("ai:-30,-4,2");
        // 6 km/h is about 1.67 m/s.
        Assert.Equal(-1f, Scenes.Ai.RearLeftWheel.motorTorque);

        // Ten seconds in one place puts it back at its start.
        Program.Step("ai:-40,-20,0");
        // Standing still at one point for 21 seconds, over the ten-second limit, puts the car back
        // at its start of -45, -5.
        Program.Step("wait:21");
        Assert.Equal(new[] { -45f, -5f }, new[] { Scenes.Ai.transform.position.x, Scenes.Ai.transform.position.z });
    }

    [Fact]
    public void BlocksSendTheAiCarBackToItsStart()
    {
        Program.Run("ai:-30,1,0", "ai:-30,29,0", "sensor:Blocks");

        // After reaching two waypoints, touching Blocks resets the waypoint index to 0, returns
        // the car to its start and zeroes its velocity.
        Assert.Equal(0, Scenes.Ai.curentObj);
        Assert.Equal(new[] { -45f, -5f }, new[] { Scenes.Ai.transform.position.x, Scenes.Ai.transform.position.z });
        Assert.Equal(Vector3.zero, Scenes.Ai.GetComponent<Rigidbody>().velocity);
    }
}
