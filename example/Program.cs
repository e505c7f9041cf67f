/*
 * Plays the game headlessly from command-line arguments: Run registers both scenes, resets the
 * engine, stores each KEY=N argument in PlayerPrefs, loads Loading and runs frames until the
 * PlayArea controller exists, then prints the loading screen and a PlayArea status line. Every
 * other argument goes, in order, to Step, which reads a "name:arg" string, acts on the scene as a
 * contact, touch or placement, then advances frames so the scripts react. Status reads the static
 * fields Scenes filled while building, so Step and Status only work after Run has loaded PlayArea.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. It builds the scenes, runs the frames, and turns its steps into
/// the contacts and touches that physics and the touch screen would deliver.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Run(args);
    }

    /// <summary>
    /// KEY=N arguments set that PlayerPrefs key first, as the menu would have stored it. The
    /// loading scene then runs until PlayArea opens, and every other argument is played as a step.
    /// </summary>
    public static void Run(params string[] args)
    {
        // Register must come before Load, which looks the builder up by scene name.
        Scenes.Register();
        Engine.Reset();
        // PlayerPrefs survive Engine.Reset, so values from an earlier Run in the same process stay
        // unless overwritten here; "LevelUp=3" stores 3 under LevelUp, and a value that is not an
        // integer throws from int.Parse.
        foreach (string arg in args.Where(a => a.Contains('=')))
        {
            string[] pair = arg.Split('=');
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }

        Engine.Load("Loading");
        // Scenes.PA tests false before PlayArea is built and also while it still points at a
        // previous run's controller, since Reset marked that one destroyed; the cap of 1000 frames
        // is 20 seconds of game time at the 0.02 s step.
        for (int frames = 0; !Scenes.PA && frames < 1000; frames++)
        {
            Engine.Frame();
        }
        // PlayArea's first frame starts its scripts; the loading screen keeps its last look.
        Engine.Frame();
        Console.WriteLine("loading: " + Scenes.Counter.text + " bar " + Scenes.LoadingBar.fillAmount.ToString("0.00") + " banner " + (Scenes.LoadingAds.bannerHidden ? "hidden" : "shown") + " | showroom car yaw " + Scenes.Showroom.eulerAngles.y.ToString("0.0") + " | " + (Scenes.PA ? "PlayArea opened" : "PlayArea did not open"));
        Console.WriteLine("PlayArea: " + Status());

        foreach (string step in args.Where(a => !a.Contains('=')))
        {
            Step(step);
            Console.WriteLine(step + ": " + Status());
        }
    }

    public static void Step(string step)
    {
        // "wait:1.5" splits into the name and "1.5"; a step without a colon gets an empty
        // argument.
        string[] parts = step.Split(':');
        string arg = parts.Length > 1 ? parts[1] : "";
        GameObject car = Scenes.PA.UserCar;
        // Every step, even an unknown one, advances at least one frame afterwards, so the scripts
        // see the change before Status is read.
        int frames = 1;
        switch (parts[0])
        {
            case "wait":
                // The seconds become frames at the current step: "wait:1" is 1 / 0.02 = 50 frames,
                // twice that while Time.timeScale is 0.5, and anything shorter than half a frame
                // still runs one.
                frames = Math.Max(1, (int)Math.Round(float.Parse(arg) / Time.deltaTime));
                break;
            case "checkpoint":
                // Only active objects are searched, and PlayArea keeps just the current checkpoint
                // active, so this finds the one the player is meant to drive through.
                GameObject shown = GameObject.FindGameObjectWithTag("CheckPoint");
                if (shown)
                {
                    // Delivered as the physics would on entering the trigger: each component of
                    // the car with an OnTriggerEnter method gets the checkpoint's collider.
                    car.SendMessage("OnTriggerEnter", shown.GetComponent<Collider>());
                }
                else
                {
                    Console.WriteLine("no checkpoint is shown");
                }
                break;
            case "park":
                // "park:90" puts the car on the bay's position facing +x, stopped, with its wheels
                // resting on the bay collider.
                car.transform.position = Scenes.Bay.transform.position;
                car.transform.rotation = Quaternion.Euler(0, float.Parse(arg), 0);
                Roll(car, 0, Scenes.Bay);
                break;
            case "drive":
                // "drive:10" sets 10 m/s along the car's facing with the wheels on the road,
                // without moving the car anywhere first.
                Roll(car, float.Parse(arg), Scenes.Road);
                break;
            case "crash":
                // The argument is a tag: "crash:GameOver" hits the wall and "crash:Blocks" the
                // block; the single contact point is the car's own position.
                Collision hit = new Collision { gameObject = GameObject.FindGameObjectWithTag(arg), contacts = new[] { new ContactPoint { point = car.transform.position } } };
                car.SendMessage("OnCollisionEnter", hit);
                break;
            case "press":
                // A press is the pointer-down the touch screen would send to the named pedal, such
                // as "press:acc"; release sends the matching pointer-up.
                GameObject.Find(arg).GetComponent<EventTrigger>().OnPointerDown(new BaseEventData());
                break;
            case "release":
                GameObject.Find(arg).GetComponent<EventTrigger>().OnPointerUp(new BaseEventData());
                break;
            case "view":
                // "view:eye" sends EyeClick to every component on the camera object, the message
                // that view's button would trigger.
                Scenes.View.gameObject.SendMessage(char.ToUpper(arg[0]) + arg.Substring(1) + "Click");
                break;
            case "screen":
                string[] size = arg.Split('x');
                // "screen:1280x720" resizes the HUD canvas, which the header, pedal and background
                // scalers measure against through their parentsize.
                Scenes.Hud.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
                break;
            case "ai":
                // "ai:-30,0,5" puts the AI car at x -30, z 0 and rolls it forward at 5 m/s on the
                // road.
                float[] ai = arg.Split(',').Select(float.Parse).ToArray();
                Scenes.Ai.transform.position = new Vector3(ai[0], 0, ai[1]);
                Roll(Scenes.Ai.gameObject, ai[2], Scenes.Road);
                break;
            case "sensor":
                // The sensor under the AI car gets the collider of the first active object
                // carrying the tag, as its trigger would on contact; unsensor sends the matching
                // exit.
                Scenes.Sensor.gameObject.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag(arg).GetComponent<Collider>());
                break;
            case "unsensor":
                Scenes.Sensor.gameObject.SendMessage("OnTriggerExit", GameObject.FindGameObjectWithTag(arg).GetComponent<Collider>());
                break;
            default:
                Console.WriteLine("unknown step: " + step);
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Moves the car forward at speed metres a second, its four wheels resting on ground.
    /// </summary>
    static void Roll(GameObject car, float speed, Collider ground)
    {
        // The car's rotation turns forward into world space, so at yaw 90 and speed 10 the
        // velocity is 10 m/s along +x, and each frame the engine moves the body 0.2 m.
        car.GetComponent<Rigidbody>().velocity = car.transform.rotation * Vector3.forward * speed;
        // Wheels are found only while the car is active, so an inactive car keeps its old ground.
        foreach (WheelCollider wheel in car.transform.GetComponentsInChildren<WheelCollider>())
        {
            wheel.ground = ground;
        }
    }

    /// <summary>
    /// One line of what the player sees and hears, read from the scene.
    /// </summary>
    static string Status()
    {
        PlayArea pa = Scenes.PA;
        CarCamera view = Scenes.View;
        AI_Car ai = Scenes.Ai;
        GameOver over = Scenes.Complete;
        RCC_CarControllerV3 controller = pa.UserCar.GetComponent<RCC_CarControllerV3>();
        Camera camera = view.GetComponent<Camera>();

        float arrowYaw = Scenes.Arrow.eulerAngles.y;
        // The bearing from arrow to target uses Atan2(dx, dz), so 0 degrees is +z; LerpAngle with
        // t 1 returns arrowYaw plus the shortest signed difference, so subtracting arrowYaw leaves
        // it within ±180 and 359 against 1 counts as 2 degrees apart. The first target in list
        // order within half a degree is named.
        Transform faced = Scenes.Targets.FirstOrDefault(t => Math.Abs(Mathf.LerpAngle(arrowYaw, (float)(Math.Atan2(t.position.x - Scenes.Arrow.position.x, t.position.z - Scenes.Arrow.position.z) * 180 / Math.PI), 1) - arrowYaw) < 0.5f);
        // Scenes gives each button the textures X0 and X1; the button showing its "1" texture is
        // read as the chosen view.
        RawImage chosen = new[] { view.Up, view.Down, view.Left, view.Right, view.Middle, view.Eye }.First(b => b.texture.name.EndsWith("1"));
        // While the parking panel is inactive the bar is reported as hidden, whatever its fill.
        string bar = pa.ParkingBar.transform.parent.gameObject.activeSelf ? pa.ParkingBar.fillAmount.ToString("0.00") : "hidden";
        // TurnAround wins when both hints are enabled.
        string hint = pa.TurnAround.enabled ? "TurnAround" : pa.ClearCheckPoint.enabled ? "ClearCheckPoint" : "none";
        BGSound sound = GameObject.Find("forSound").GetComponent<BGSound>();
        // Names the sound holder's sources that are playing, in child order.
        string sounds = string.Join(",", sound.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.gameObject.name));
        // The completion screen is checked before the failure screen; a missing star texture
        // prints nothing after "stars".
        string screen = over.levelcompleted.enabled ? "complete: score " + over.YourScore.text + " best " + over.BestScore.text + " time " + over.BestTime.text + " stars " + over.stars.texture?.name
            : pa.levelfailed.enabled ? "FAILED" : "playing";

        return "time " + pa.TimeS + "s | checkpoint " + pa.CurrentCheckPoint + "/" + pa.CurrentCP.Count + " passed | arrow faces " + (faced ? faced.gameObject.name : "nothing")
            + " | " + pa.UserCar.name + " engine " + (controller.engineRunning ? "on" : "off") + " " + pa.Car_Drive.speed.ToString("0.#") + " km/h yaw " + pa.UserCar.transform.eulerAngles.y.ToString("0") + " gas " + controller.gasInput + " brake " + controller.brakeInput + " steer " + controller.steerInput
            + " | bar " + bar + " hint " + hint
            + " | view " + chosen.texture.name.TrimEnd('1') + " angle " + view.angle + " height " + view.height + " distance " + view.distance + " fov " + camera.fieldOfView.ToString("0.#") + " yaw " + view.transform.eulerAngles.y.ToString("0") + " draws " + (camera.enabled ? "main" : "front")
            + " | AI waypoint " + ai.curentObj + (ai.IsRunnable ? " running" : " held") + " steer " + ai.FrontLeftWheel.steerAngle.ToString("0.#") + " motor " + ai.RearLeftWheel.motorTorque + " brake " + ai.RearLeftWheel.brakeTorque
            + " | sounds " + (sounds == "" ? "none" : sounds) + " | " + screen + " | interstitials " + GameObject.Find("Add").GetComponent<GoogleMobileAdsDemoScript>().interstitialsShown
            + " | header " + Size(Scenes.Header) + " button " + Size(Scenes.Pedal) + " background " + Size(Scenes.Background);
    }

    static string Size(RectTransform rect)
    {
        return rect.sizeDelta.x + "x" + rect.sizeDelta.y;
    }
}
