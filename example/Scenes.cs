/*
 * Builds the game's Loading and PlayArea scenes in code: Register gives Engine one builder per
 * name, and Engine.Load runs it after clearing the previous scene and before calling Awake on the
 * new components, so every field set here is in place when the scripts wake. Builders create
 * objects through Make and Place, wire the game scripts' public fields directly or by name through
 * reflection, and keep the parts Program drives in static fields. Those fields are rewritten
 * whenever their scene is built again, while the other scene's fields still point at destroyed
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the editor's scenes hold them, with the fields wired as
/// the inspector would. The fields below are what the host drives and reads.
/// </summary>
public static class Scenes
{
    public static Text Counter;
    public static Image LoadingBar;
    public static Transform Showroom;
    public static GoogleMobileAdsDemoScript LoadingAds;

    public static PlayArea PA;
    public static CarCamera View;
    public static GameOver Complete;
    public static AI_Car Ai;
    public static Acci_Check Sensor;
    public static Transform Arrow;
    public static Collider Bay;
    public static Collider Road;
    public static List<Transform> Targets;
    public static RectTransform Hud;
    public static RectTransform Header;
    public static RectTransform Pedal;
    public static RectTransform Background;

    /// <summary>
    /// Must match the wheel field names on CarDriver and AI_Car, since AddWheels looks each up by
    /// name; a name with no such field makes GetField return null and SetValue throw.
    /// </summary>
    static readonly string[] Wheels = { "FrontLeftWheel", "FrontRightWheel", "RearLeftWheel", "RearRightWheel" };

    public static void Register()
    {
        // Only stores the builders; nothing is built until Engine.Load names a scene.
        Engine.Register("Loading", BuildLoading);
        Engine.Register("PlayArea", BuildPlayArea);
    }

    static void BuildLoading()
    {
        Loading loading = Make<Loading>("Loading", null);
        // The same Image goes into the script's field and into the static field that Program reads
        // after the scene is gone.
        loading.LevelSCR = LoadingBar = Make<Image>("LevelSCR", loading.transform, typeof(RectTransform));
        loading.countertxt = Counter = Make<Text>("Counter", loading.transform, typeof(RectTransform));
        LoadingAds = BuildHolders();
        Showroom = Make<CarRotation>("ShowroomCar", null).transform;
    }

    /// <summary>
    /// Every scene holds the sound holder and the ad wrapper; the first sound holder is kept and
    /// later copies remove themselves.
    /// </summary>
    static GoogleMobileAdsDemoScript BuildHolders()
    {
        // Each name is both a public AudioSource field of BGSound, set by reflection, and the
        // child's object name, which Status prints for the sources that play.
        BGSound sound = Make<BGSound>("forSound", null);
        foreach (string source in new[] { "BackGroundSd", "BTSound", "PlayAreaSd", "StarSound", "PointCollect", "Horn", "LoseGame" })
        {
            typeof(BGSound).GetField(source).SetValue(sound, Make<AudioSource>(source, sound.transform));
        }
        // Status finds the ad wrapper by the name Add.
        return Make<GoogleMobileAdsDemoScript>("Add", null);
    }

    static void BuildPlayArea()
    {
        // The camera, view script, level controller and game-over script share one object, so
        // PlayArea's GetComponent<GameOver> finds its partner there.
        GameObject main = new GameObject("MainCamera", typeof(Camera), typeof(CarCamera), typeof(PlayArea), typeof(GameOver));
        PA = main.GetComponent<PlayArea>();
        View = main.GetComponent<CarCamera>();
        Complete = main.GetComponent<GameOver>();
        PA.scoreL = 5;

        View.UserCar = new GameObject[2];
        View.CarFrontCam = new Camera[2];
        for (int i = 0; i < 2; i++)
        {
            // Two player cars, each tagged UserCar, with a Rigidbody the engine moves, a collider,
            // the controller, four wheel colliders and a front camera as a child.
            CarDriver driver = Make<CarDriver>("UserCar" + i, null, typeof(Rigidbody), typeof(Collider), typeof(RCC_CarControllerV3));
            driver.gameObject.tag = "UserCar";
            driver.PA = PA;
            AddWheels(driver);
            View.UserCar[i] = driver.gameObject;
            View.CarFrontCam[i] = Make<Camera>("FrontCamera", driver.transform);
        }

        Hud = Make<RectTransform>("HUD", null, typeof(Canvas));
        // The HUD's base size; the screen step changes it, and the scaled elements read it as
        // their parentsize.
        Hud.sizeDelta = new Vector2(1032, 600);
        foreach (string button in new[] { "Up", "Down", "Left", "Right", "Middle", "Eye" })
        {
            // Index 0 is the look shown at start and index 1 the selected one; CarCamera's field X
            // takes the image and XT the pair, both found by name.
            Texture[] textures = { new Texture { name = button + "0" }, new Texture { name = button + "1" } };
            RawImage image = Make<RawImage>(button + "Button", Hud, typeof(RectTransform));
            image.texture = textures[0];
            typeof(CarCamera).GetField(button).SetValue(View, image);
            typeof(CarCamera).GetField(button + "T").SetValue(View, textures);
        }
        Header header = Make<Header>("Header", Hud, typeof(RectTransform));
        header.parentsize = Hud;
        header.realheight = 80;
        Header = header.GetComponent<RectTransform>();

        EventTriggerSetUp pedals = Make<EventTriggerSetUp>("Pedals", Hud);
        string[] pedalNames = { "acc", "brake", "left", "right" };
        for (int i = 0; i < pedalNames.Length; i++)
        {
            BTScale scale = Make<BTScale>(pedalNames[i], Hud, typeof(RectTransform), typeof(Image));
            scale.parentsize = Hud;
            scale.realwidth = 100;
            scale.realheight = 100;
            // The first pedal fills UI_Element and the others UI_Element1 to UI_Element3, so acc,
            // brake, left and right map in that order.
            typeof(EventTriggerSetUp).GetField(i == 0 ? "UI_Element" : "UI_Element" + i).SetValue(pedals, scale.GetComponent<Image>());
        }
        // Find sees the new acc object at once, since objects join the engine's list when
        // constructed and the HUD is active.
        Pedal = GameObject.Find("acc").GetComponent<RectTransform>();

        RectTransform panel = Make<RectTransform>("ParkingPanel", Hud);
        // The parking bar sits in this panel, which starts inactive, so Status reports the bar
        // hidden until something activates it.
        panel.gameObject.SetActive(false);
        PA.ParkingBar = Make<Image>("ParkingBar", panel, typeof(RectTransform));
        PA.TurnAround = Make<Text>("TurnAround", Hud, typeof(RectTransform));
        PA.ClearCheckPoint = Make<Text>("ClearCheckPoint", Hud, typeof(RectTransform));
        PA.TurnAround.enabled = false;
        PA.ClearCheckPoint.enabled = false;

        Canvas complete = Complete.levelcompleted = Make<Canvas>("LevelComplete", Hud, typeof(RectTransform));
        BGScale background = Make<BGScale>("Background", complete.transform, typeof(RectTransform), typeof(Image));
        background.parentsize = Hud;
        Background = background.GetComponent<RectTransform>();
        Complete.YourScore = Make<Text>("YourScore", complete.transform, typeof(RectTransform));
        Complete.BestScore = Make<Text>("BestScore", complete.transform, typeof(RectTransform));
        Complete.BestTime = Make<Text>("BestTime", complete.transform, typeof(RectTransform));
        Complete.stars = Make<RawImage>("Stars", complete.transform, typeof(RectTransform));
        Complete.starsT = new[] { new Texture { name = "Star1" }, new Texture { name = "Star2" }, new Texture { name = "Star3" } };
        Make<Animation>("Banner", complete.transform);
        PA.levelfailed = Make<Canvas>("LevelFailed", Hud, typeof(RectTransform));
        PA.levelfailed.enabled = false;

        // Checkpoints at (0, 20), (20, 40) and (40, 20), in the order they are to be passed;
        // PlayArea's Start leaves only the first active.
        PA.CurrentCP = new List<Transform>
        {
            Place("CheckPoint1", "CheckPoint", 0, 20),
            Place("CheckPoint2", "CheckPoint", 20, 40),
            Place("CheckPoint3", "CheckPoint", 40, 20)
        };
        Bay = Place("ParkPlace", "ParkPlace", 40, 0).GetComponent<Collider>();
        // The arrow targets are the checkpoints, then the bay; Status names the first in this
        // order that the arrow faces.
        Targets = new List<Transform>(PA.CurrentCP) { Bay.transform };
        Road = Place("Road", "Untagged", 0, 0).GetComponent<Collider>();
        // The crash step finds these by tag: GameOver gives the wall, Blocks the block.
        Place("Wall", "GameOver", -10, 0);
        Place("Block", "Blocks", 10, -10);
        Arrow = Make<Arrow>("Arrow", null).transform;

        Transform path = new GameObject("AIPath").transform;
        path.position = new Vector3(-45, 0, 15);
        // Each waypoint keeps the world position Place gave it, since setting a parent does not
        // move a transform here, so the four corners form a 30 m square centred on the path root
        // at (-45, 15).
        Place("Waypoint0", "Untagged", -30, 0).parent = path;
        Place("Waypoint1", "Untagged", -30, 30).parent = path;
        Place("Waypoint2", "Untagged", -60, 30).parent = path;
        Place("Waypoint3", "Untagged", -60, 0).parent = path;
        Ai = Make<AI_Car>("AI_Car", null, typeof(Rigidbody), typeof(Collider));
        Ai.gameObject.tag = "AI_Car";
        Ai.transform.position = new Vector3(-45, 0, -5);
        Ai.MyCarRB = Ai.GetComponent<Rigidbody>();
        Ai.pathGroup = path;
        Ai.distance = 3;
        AddWheels(Ai);
        // The sensor is a child collider of the AI car; the sensor and unsensor steps send it
        // trigger messages.
        Sensor = Make<Acci_Check>("Sensor", Ai.transform, typeof(Collider));

        BuildHolders();
    }

    /// <summary>
    /// Builds one object holding T plus the extra components and returns its T; RectTransform, as T
    /// or as an extra, becomes the object's transform rather than a second component.
    /// </summary>
    static T Make<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        Type[] types = new Type[more.Length + 1];
        types[0] = typeof(T);
        more.CopyTo(types, 1);
        GameObject go = new GameObject(name, types);
        go.transform.parent = parent;
        return go.GetComponent<T>();
    }

    static Transform Place(string name, string tag, float x, float z)
    {
        // A bare collider at ground level, y 0, tagged so the game and the steps can find it.
        Collider collider = Make<Collider>(name, null);
        collider.gameObject.tag = tag;
        collider.transform.position = new Vector3(x, 0, z);
        return collider.transform;
    }

    static void AddWheels(Component car)
    {
        foreach (string wheel in Wheels)
        {
            // Sets the field on the car's runtime type, so CarDriver and AI_Car each get four
            // wheel colliders as children.
            car.GetType().GetField(wheel).SetValue(car, Make<WheelCollider>(wheel, car.transform));
        }
    }
}
