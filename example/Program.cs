// The start: one small level built in code as a scene would hold it, played on the engine stand-in's frame loop.
using System;
using System.IO;
using CyroRex;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Waypoints;
using Settings;
using UnityEngine;

static class Program
{
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
            go.transform.parent = parent;
        return go;
    }

    static GameObject[] Lights(string name, Transform parent)
    {
        GameObject[] lights = new GameObject[3];
        for (int i = 0; i < lights.Length; i++)
            lights[i] = Make(name + i, parent);
        return lights;
    }

    static T Zone<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = Make(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    static int Main()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("parking-example").FullName;
        LevelSettings level = GameSettings.Instance.levelSettings;
        level.VehicleType = VehicleType.FordGT2005;
        level.GameMode = GameMode.Career;
        level.LevelName = "ExampleLot";

        Make("GameManager").AddComponent<GameManager>();
        Make("GameStateRecorder").AddComponent<GameStateRecorder>();
        Make("WaypointManager").AddComponent<WaypointManager>();
        Make("CameraSettingsManager").AddComponent<CameraSettingsManager>();
        GameObject hud = Make("HUD");
        Make("GUICamera", hud.transform).AddComponent<Camera>();
        hud.AddComponent<PlacementManager>();
        GameObject label = Make("MessageLabel");
        label.AddComponent<exSpriteFont>();
        label.AddComponent<MessageLabel>();
        Resources.Register("HUD/MessageLabel", label);
        Make("Messages", hud.transform).AddComponent<MessageDisplayManager>().label = label.GetComponent<MessageLabel>();
        FollowIndicator follow = Make("FollowIndicator", hud.transform).AddComponent<FollowIndicator>();
        follow.carIndicator = Make("CarIndicator", follow.transform).AddComponent<TranslatePosition>();
        GhostManager ghosts = Make("GhostManager").AddComponent<GhostManager>();
        ghosts.recordOnStart = ghosts.saveOnGameFinish = true;
        GameObject countdown = Make("DelayStart", hud.transform, false);
        DelayStart delay = countdown.AddComponent<DelayStart>();
        delay.number = Make("Number", countdown.transform).AddComponent<exSpriteFont>();
        delay.RedLights = Lights("Red", countdown.transform);
        delay.GreenLights = Lights("Green", countdown.transform);
        delay.LightFrames = Lights("Frame", countdown.transform);
        countdown.SetActive(true);

        GameObject root = Make("Car");
        root.layer = LayerMask.NameToLayer("Vehicle");
        root.AddComponent<Rigidbody>();
        root.AddComponent<Drivetrain>();
        Axles axles = root.AddComponent<Axles>();
        axles.allWheels = new Wheel[4];
        for (int i = 0; i < 4; i++)
        {
            axles.allWheels[i] = Make("Wheel" + i, root.transform).AddComponent<Wheel>();
            Make("Model", axles.allWheels[i].transform);
        }
        GameObject body = Make("Collider", Make("Body", root.transform).transform);
        body.layer = root.layer;
        Collider carCollider = body.AddComponent<BoxCollider>();
        Car car = root.AddComponent<Car>();

        Zone<VehiclePlacement>("VehiclePlacement", new Vector3(0, 0, -5));
        Checkpoint first = Zone<Checkpoint>("Checkpoint0", new Vector3(0, 0, 20));
        Checkpoint second = Zone<Checkpoint>("Checkpoint1", new Vector3(15, 0, 35));
        first.Index = 0;
        second.Index = 1;
        GameFinishMonitor finish = Zone<GameFinishMonitor>("Finish", new Vector3(30, 0, 20));

        bool finished = false;
        GameManager.Instance.GameFinished += () => finished = true;
        WaypointManager.Instance.WaypointVisited += (w, all) => Console.WriteLine("> visited " + w.name + (all ? ", all visited" : ""));
        EngineLoop.Step();
        GameManager.Instance.LoadLevel();
        GameManager.Instance.StartGame();
        while (!car.CanDrive)
            EngineLoop.Step();

        foreach (Component zone in new Component[] { first, second, finish })
        {
            Console.WriteLine("> driving to " + zone.name);
            car.transform.LookAt(zone.transform);
            while (car.transform.position != zone.transform.position)
            {
                car.transform.position = Vector3.MoveTowards(car.transform.position, zone.transform.position, 10f * EngineLoop.DeltaTime);
                EngineLoop.Step();
            }
            zone.gameObject.SendMessage("OnTriggerEnter", carCollider);
            for (int f = 0; f < 75 && !finished; f++)
                EngineLoop.Step();
            if (!finished)
                zone.gameObject.SendMessage("OnTriggerExit", carCollider);
        }

        GameManager gm = GameManager.Instance;
        Console.WriteLine("> level ended: " + finished + ", result " + gm.GameResult + ", time " + gm.ElapsedTime.ToString("0.00") + " s");
        string dir = Path.Combine(Application.persistentDataPath, "Ghosts");
        if (!finished || !Directory.Exists(dir))
            return 1;
        string file = Directory.GetFiles(dir)[0];
        GhostRecordsTable table = Serializer.Deserialize<GhostRecordsTable>(File.ReadAllBytes(file));
        GhostRecord last = table.Data[table.Count - 1];
        Console.WriteLine("> ghost file: " + file + " (" + table.Count + " records over " + table.Time.ToString("0.00") + " s, last at x " + last.BodyPosition_x + " z " + last.BodyPosition_z + ")");
        return 0;
    }
}
