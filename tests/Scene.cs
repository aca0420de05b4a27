using System;
using System.IO;
using CyroRex;
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Waypoints;
using Settings;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene pieces that many tests build, as a level would hold them. Each test starts from an empty scene.
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("parking").FullName;
        GameSettings.Instance.levelSettings = new LevelSettings();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    public static T Add<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    public static void Seconds(float seconds)
    {
        EngineLoop.Step((int)Math.Ceiling(seconds / EngineLoop.DeltaTime - 0.001f));
    }

    // The managers of a level and the player's car at its placement.
    public static Car Level(bool recorder = true)
    {
        Add<GameManager>();
        Add<WaypointManager>();
        if (recorder)
            Add<GameStateRecorder>();
        Add<VehiclePlacement>();
        return MakeCar();
    }

    // The player's car: Car, Rigidbody, Drivetrain and four wheels with their models; its collider two levels down, on "Vehicle".
    public static Car MakeCar()
    {
        GameObject root = new GameObject("Car");
        root.layer = LayerMask.NameToLayer("Vehicle");
        root.AddComponent<Rigidbody>();
        root.AddComponent<Drivetrain>();
        Axles axles = root.AddComponent<Axles>();
        axles.allWheels = new Wheel[4];
        for (int i = 0; i < 4; i++)
        {
            axles.allWheels[i] = Child(root, "Wheel" + i).AddComponent<Wheel>();
            Child(axles.allWheels[i].gameObject, "Model");
        }
        GameObject collider = Child(Child(root, "Body"), "Collider");
        collider.layer = root.layer;
        collider.AddComponent<BoxCollider>();
        return root.AddComponent<Car>();
    }

    // The ghost car's prefab "Ghosts/Ghost_<vehicle>": GhostPlayer with its body, camera and four wheels, on "GhostCar".
    public static GhostPlayer GhostPrefab()
    {
        GameObject prefab = new GameObject("Ghost");
        prefab.SetActive(false);
        prefab.layer = LayerMask.NameToLayer("GhostCar");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<BoxCollider>();
        GhostPlayer ghost = prefab.AddComponent<GhostPlayer>();
        ghost.bodyTrans = prefab.transform;
        ghost.cameraTransform = Child(prefab, "Camera").transform;
        ghost.wheelsTrans = new Transform[4];
        for (int i = 0; i < 4; i++)
            ghost.wheelsTrans[i] = Child(prefab, "Wheel" + i).transform;
        Resources.Register("Ghosts/Ghost_" + GameSettings.Instance.levelSettings.VehicleType, prefab);
        return ghost;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    public static T AddCheckpoint<T>(int index, Vector3 position) where T : Checkpoint
    {
        GameObject go = new GameObject(typeof(T).Name + index);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        T checkpoint = go.AddComponent<T>();
        checkpoint.Index = index;
        return checkpoint;
    }

    public static void LoadAndStart()
    {
        EngineLoop.Step();
        GameManager.Instance.LoadLevel();
        GameManager.Instance.StartGame();
    }

    // Drives the car into a zone as physics would: moved there, the trigger told.
    public static void Enter(Component zone, Car car)
    {
        car.transform.position = zone.transform.position;
        zone.gameObject.SendMessage("OnTriggerEnter", CarCollider(car));
    }

    public static void Exit(Component zone, Car car)
    {
        zone.gameObject.SendMessage("OnTriggerExit", CarCollider(car));
    }

    public static Collider CarCollider(Car car)
    {
        return car.GetComponentInChildren<BoxCollider>();
    }
}
