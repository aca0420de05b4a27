using System;
using System.Reflection;
using CyroRex;
using GameStateRecording;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.CustomAddons;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using PortCustoms;
using UnityEngine;
using Xunit;

// The level's state rewound through GameStateRecorder; level element parameters saved and loaded.
public class RewindTests : Scene
{
    // Fills a component's serialized scene references with new child objects, as the scene would.
    static T Parts<T>(T c, params string[] fields) where T : Component
    {
        foreach (string f in fields)
        {
            GameObject g = Child(c.gameObject, f);
            FieldInfo fi = Field(c, f);
            Type t = fi.FieldType;
            if (t.Name.StartsWith("Particle"))
                g.AddComponent<Renderer>();
            object part = t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : t == typeof(Animator) ? g.AddComponent<Animator>() : g.AddComponent<ParticleSystem>();
            fi.SetValue(c, t.IsArray ? new[] { (ParticleSystem)part } : part);
        }
        return c;
    }

    static FieldInfo Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    static Transform Part(object o, string name)
    {
        object v = Field(o, name).GetValue(o);
        return v as Transform ?? ((GameObject)v).transform;
    }

    static T Recorded<T>(T c) where T : Checkpoint
    {
        c.gameObject.AddComponent<CheckpointStateRecorderCustomAddons>();
        return c;
    }

    static void Park(Checkpoint c, Car car, float seconds = 1.2f)
    {
        Enter(c, car);
        Seconds(seconds);
        Exit(c, car);
    }

    // Starts a rewind and steps the frames that walk time back to the given time.
    static void Rewind(float time)
    {
        int frames = (int)Math.Round((GameManager.Instance.ElapsedTime - time) / (GameStateRecorder.Instance.rewindSpeed * EngineLoop.DeltaTime));
        GameStateRecorder.Instance.StartRewind();
        EngineLoop.Step(frames);
    }

    [Fact]
    public void RewindPutsTheLevelBackAsItWasThenAndPlayGoesOn()
    {
        Car car = Level();
        Add<CameraSettingsManager>();
        Add<CarCameras>();
        Parts(Add<CraneAnimController>(), "anim");
        Parts(Add<TrashController>(), "trash", "flap");
        Parts(Add<WaterCannonController>(), "waterParic", "waterHitParic", "cannonLeftRight", "cannonUpDown", "tempTrans");
        var crane = Recorded(Parts(AddCheckpoint<CheckpointForCrane>(0, new Vector3(10, 0, 0)), "cameraTrans", "lightGO"));
        var truck = Recorded(Parts(AddCheckpoint<CheckpointForGarbageTruck>(1, new Vector3(20, 0, 0)), "cameraTrans", "trashTrans"));
        var fire = Recorded(Parts(AddCheckpoint<CheckpointWithFire>(2, new Vector3(30, 0, 0)), "fireParticles", "cameraTrans", "waterHit", "particles"));
        var forklift = AddCheckpoint<ForkliftCheckpoint>(3, new Vector3(40, 0, 0));
        forklift.gameObject.AddComponent<ForkliftCheckpointStateRecorder>();
        AddCheckpoint<Checkpoint>(4, new Vector3(50, 0, 0));
        ForkliftController lift = Add<ForkliftController>();
        lift.forks = Child(lift.gameObject, "Forks").transform;
        lift.gameObject.AddComponent<ForkliftControllerStateRecorder>();
        CrateAnimation crate = Add<CrateAnimation>();
        crate.gameObject.AddComponent<CrateAnimationStateRecorder>();
        PortScriptAnimations gate = Add<PortScriptAnimations>();
        gate.desiredValue = 10;
        gate.gameObject.AddComponent<PortScriptAnimationStateRecorder>();
        ParticleSystem flames = fire.GetComponentInChildren<ParticleSystem>();

        LoadAndStart();
        gate.TriggerStartGateAnimation();
        Park(crane, car);
        crate.SetValues(1, false, true, 0);
        Seconds(0.4f);
        float then = GameManager.Instance.ElapsedTime, gateThen = gate.transform.localPosition.z, alphaThen = crate.currentValue.a;
        Park(truck, car);
        Park(fire, car);
        Park(forklift, car, 3.2f);
        Seconds(0.6f);
        Assert.True(crane.EnableLight && !truck.EnableTrash && fire.IsVisited && !flames.isPlaying && forklift.IsVisited && lift.isLifted && crate.currentValue.a == 0);

        Rewind(then);
        Assert.Equal(new[] { true, false, false, false }, new[] { crane.IsVisited, truck.IsVisited, fire.IsVisited, forklift.IsVisited });
        Assert.Equal(new[] { false, true, false, false }, new[] { crane.enabled, truck.enabled, fire.enabled, forklift.enabled });
        Assert.True(!crane.EnableLight && truck.EnableTrash);
        Assert.False(forklift.isActive || forklift.playedAnimation || lift.isLifted || lift.forks.localPosition.y > 0);
        Assert.Equal(alphaThen, crate.currentValue.a, 0.1);
        Assert.Equal(gateThen, gate.transform.localPosition.z, 0.1);
        GameStateRecorder.Instance.StopRewind();
        Assert.True(fire.EnableFireParticles && flames.isPlaying);

        bool visitedAgain = false;
        WaypointManager.Instance.WaypointVisited += (w, all) => visitedAgain |= w == truck;
        gate.TriggerCloseGateAnimation();
        Park(truck, car);
        Assert.True(visitedAgain && truck.IsVisited && !truck.EnableTrash);
        Assert.InRange(GameManager.Instance.ElapsedTime, then + 1, then + 1.5f);
        float gateNow = gate.transform.localPosition.z;
        Rewind(then + 0.6f);
        Assert.InRange(gate.transform.localPosition.z, gateNow + 0.5f, gateThen - 0.5f);

        // The forklift rewound to before its lift and lifted later; a second rewind lands between the two lifts.
        GameStateRecorder.Instance.StopRewind();
        Park(truck, car);
        Park(fire, car);
        Park(forklift, car, 3.2f);
        float lifted = GameManager.Instance.ElapsedTime;
        Rewind(lifted - 3);
        GameStateRecorder.Instance.StopRewind();
        Seconds(1);
        Park(forklift, car, 3.2f);
        Rewind(lifted + 0.2f);
        GameStateRecorder.Instance.StopRewind();
        Assert.True(!forklift.IsVisited && forklift.enabled);
        Park(forklift, car, 3.2f);
        Assert.True(forklift.IsVisited);

        // Rewound to before the last two lifts, parked after them; a rewind into the second lift, with this drive's car away, leaves the forklift down.
        Rewind(lifted - 2.4f);
        GameStateRecorder.Instance.StopRewind();
        Seconds(3);
        Park(forklift, car, 3.2f);
        Rewind(lifted - 0.4f);
        GameStateRecorder.Instance.StopRewind();
        Seconds(3);
        Assert.False(forklift.IsVisited || forklift.isActive || lift.isLifted);
        Park(forklift, car, 3.2f);
        Assert.True(forklift.IsVisited);
    }

    [Fact]
    public void SavedElementParametersLoadIntoFreshElements()
    {
        GhostLevelElement ghost = Add<GhostLevelElement>(), fresh = Add<GhostLevelElement>();
        ghost.ghostAssetToLoad = "Ghosts/GhostsFiles/ghost1";
        ghost.recordGhostData = ghost.loadGhostFileFromResources = true;
        ghost.delayStart = 2.5f;
        fresh.LoadParameters(ghost.SaveParameters());
        Assert.Equal(new object[] { "Ghosts/GhostsFiles/ghost1", true, true, 2.5f }, new object[] { fresh.ghostAssetToLoad, fresh.recordGhostData, fresh.loadGhostFileFromResources, fresh.delayStart });

        RoundTrip<CheckpointForCrane>("cameraTrans");
        RoundTrip<CheckpointForGarbageTruck>("cameraTrans", "trashTrans");
        RoundTrip<CheckpointWithFire>("cameraTrans", "fireParticles");
    }

    static void RoundTrip<T>(params string[] parts) where T : Checkpoint
    {
        T saved = Parts(AddCheckpoint<T>(0, Vector3.zero), parts), loaded = Parts(AddCheckpoint<T>(1, Vector3.zero), parts);
        Field(saved, "invertCameraRotation").SetValue(saved, true);
        for (int k = 0; k < parts.Length; k++)
        {
            Transform t = Part(saved, parts[k]);
            t.localPosition = new Vector3(k + 1, k + 2, k + 3);
            t.localEulerAngles = new Vector3(10 * k + 5, 20 * k + 15, 30 * k + 25);
        }
        loaded.LoadParameters(saved.SaveParameters());
        Assert.True((bool)Field(loaded, "invertCameraRotation").GetValue(loaded));
        foreach (string p in parts)
        {
            Transform a = Part(saved, p), b = Part(loaded, p);
            Assert.True(Vector3.Distance(a.localPosition, b.localPosition) < 0.001f && Vector3.Distance(a.localEulerAngles, b.localEulerAngles) < 0.01f, typeof(T).Name + " " + p);
        }
    }

    [Fact]
    public void RecordsGiveTheValueAtTheirTime()
    {
        var tracker = new ValueChangeTracker<int>(7);
        tracker.AddChange(1, 8);
        tracker.AddChange(2, 9);
        Assert.Equal(new[] { 7, 8, 8, 9 }, new[] { tracker.GetValue(0.5f), tracker.GetValue(1), tracker.GetValue(1.5f), tracker.GetValue(3) });
        tracker.RemoveToTime(1.5f);
        Assert.Equal(8, tracker.GetValue(3));

        Add<GameStateRecorder>().bufferLengthSeconds = 1;
        PortScriptAnimations gate = Add<PortScriptAnimations>();
        var recorder = gate.gameObject.AddComponent<PortScriptAnimationStateRecorder>();
        for (int i = 0; i <= 30; i++)
        {
            gate.currentValue = i;
            recorder.RecordFrame(i / 10f);
        }
        Func<float, float> at = time => { recorder.SetFrame(time); return gate.transform.localPosition.z; };
        Assert.Equal(25.5f, at(2.55f), 0.01);
        Assert.Equal(30, at(3), 0.01);
        Assert.Equal(21, at(0), 0.01);

        // The crane's light on at 1 and off at 2, rewound to 0.5 and played on with it off: it stays off at 1.5.
        var crane = Recorded(Parts(AddCheckpoint<CheckpointForCrane>(0, Vector3.zero), "lightGO"));
        var addons = crane.GetComponent<CheckpointStateRecorderCustomAddons>();
        crane.IsVisited = true;
        foreach (var (time, light) in new[] { (0f, false), (1f, true), (2f, false) })
        {
            crane.EnableLight = light;
            addons.RecordFrame(time);
        }
        addons.SetFrame(0.5f);
        addons.StopRewind(0.5f);
        addons.RecordFrame(1);
        addons.SetFrame(1.5f);
        Assert.False(crane.EnableLight);
    }

    [Fact]
    public void ACheckpointRewoundToBeforeItsVisitIsUnvisitedAgain()
    {
        Car car = Level();
        Checkpoint first = Recorded(AddCheckpoint<Checkpoint>(0, new Vector3(10, 0, 0)));
        Checkpoint second = Recorded(AddCheckpoint<Checkpoint>(1, new Vector3(20, 0, 0)));
        int visits = 0;
        WaypointManager.Instance.WaypointVisited += (w, all) => visits += w == first ? 1 : 0;
        LoadAndStart();
        // The second time the visit comes later and the rewind goes back to after the first visit.
        for (int i = 0; i < 2; i++)
        {
            Seconds(0.5f + 2 * i);
            Park(first, car);
            Seconds(1);
            Assert.True(first.IsVisited && second.enabled);
            Rewind(0.3f + 1.7f * i);
            GameStateRecorder.Instance.StopRewind();
            Assert.False(first.IsVisited || second.enabled);
            Assert.True(first.enabled && WaypointManager.Instance.ActiveWaypoint == first);
        }
        Assert.Equal(2, visits);
    }

    [Fact]
    public void RecordersDoNotRegisterWhenRecordingIsOff()
    {
        Car car = Level();
        GameStateRecorder.Instance.RecordingEnabled = false;
        Checkpoint first = Recorded(AddCheckpoint<Checkpoint>(0, new Vector3(10, 0, 0)));
        AddCheckpoint<Checkpoint>(1, new Vector3(20, 0, 0));
        PortScriptAnimations gate = Add<PortScriptAnimations>();
        gate.desiredValue = 10;
        gate.gameObject.AddComponent<PortScriptAnimationStateRecorder>();
        LoadAndStart();
        gate.TriggerStartGateAnimation();
        Park(first, car);
        float gateZ = gate.transform.localPosition.z;
        Rewind(0.1f);
        GameStateRecorder.Instance.StopRewind();
        Assert.True(first.IsVisited && gate.transform.localPosition.z >= gateZ);
    }
}
