using System.Linq;
using System.Reflection;
using CustomAddons;
using CyroRex;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.CustomAddons;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Waypoints;
using Settings;
using UnityEngine;
using Xunit;

public class CheckpointTests : Scene
{
    Car car;
    CarCameras cam;
    exSprite button;
    ParticleSystem water;
    Transform cannon, barrel;

    // The level with its cameras and steering buttons; with a water cannon on the car when asked.
    void Stage(bool withCannon = false)
    {
        car = Level();
        Add<CameraSettingsManager>();
        cam = Add<CarCameras>();
        cam.distance = 5;
        cam.pitchAngle = 15;
        button = Child(Add<MakeSpriteTransparentWithGameRecorderState>().gameObject, "Steer").AddComponent<exSprite>();
        if (!withCannon)
            return;
        WaterCannonController w = car.gameObject.AddComponent<WaterCannonController>();
        cannon = Child(car.gameObject, "Cannon").transform;
        cannon.localPosition = Vector3.up * 2;
        cannon.localEulerAngles = new Vector3(0, 30, 0);
        barrel = Child(cannon.gameObject, "Barrel").transform;
        Set(w, "cannonLeftRight", cannon);
        Set(w, "cannonUpDown", barrel);
        Set(w, "tempTrans", Child(car.gameObject, "Aim").transform);
        foreach (string f in new[] { "waterHitParic", "waterParic" })
        {
            water = Child(barrel.gameObject, f).AddComponent<ParticleSystem>();
            water.gameObject.AddComponent<Renderer>();
            Set(w, f, water);
        }
    }

    static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    static void Near(float expected, float angle)
    {
        Assert.InRange((angle - expected + 540) % 360 - 180, -2f, 2f);
    }

    // A checkpoint with its camera view (pitch 20, yaw 90) and its part: crane light, trash, or fire with the water's hit point 5 m on.
    static T Zone<T>(int index, float x) where T : Checkpoint
    {
        T c = AddCheckpoint<T>(index, new Vector3(x, 0, 0));
        Transform view = Child(c.gameObject, "View").transform;
        view.localEulerAngles = new Vector3(20, 90, 0);
        Set(c, "cameraTrans", view);
        GameObject part = Child(c.gameObject, "Part");
        if (c is CheckpointForCrane)
            Set(c, "lightGO", part);
        if (c is CheckpointForGarbageTruck)
            Set(c, "trashTrans", part);
        if (c is CheckpointWithFire)
        {
            part.transform.localPosition = new Vector3(5, 0, 0);
            Set(c, "waterHit", part.transform);
            Set(c, "fireParticles", part.transform);
            Set(c, "particles", new[] { part.AddComponent<ParticleSystem>() });
        }
        return c;
    }

    static GameObject Part(Component c)
    {
        return c.transform.GetChild(1).gameObject;
    }

    static ParticleSystem Fire(Component c)
    {
        return Part(c).GetComponent<ParticleSystem>();
    }

    static Animator Crane()
    {
        Animator a = Add<Animator>("Crane");
        Set(a.gameObject.AddComponent<CraneAnimController>(), "anim", a);
        return a;
    }

    static Transform Truck()
    {
        TrashController t = Add<TrashController>("Truck");
        Transform trash = Child(t.gameObject, "Trash").transform;
        Set(t, "trash", trash);
        Set(t, "flap", Child(t.gameObject, "Flap").transform);
        return trash;
    }

    static void Is(GameState state)
    {
        Assert.Equal(state, GameManager.Instance.GameState);
    }

    [Fact]
    public void CraneReachesUpAndDownWithItsLightAndCameraAndTheLastVisitEnds()
    {
        Stage();
        Animator crane = Crane();
        CheckpointForCrane a = Zone<CheckpointForCrane>(0, 10), b = Zone<CheckpointForCrane>(1, 20);
        a.parkTime = 2;
        LoadAndStart();
        Enter(a, car); Seconds(1.5f);
        Assert.True(crane.GetBool("Reach_up") && !crane.GetBool("Reach_down") && !Part(a).activeSelf);
        Near(90, cam.yawAngle); Near(20, cam.pitchAngle);
        Assert.Equal(0.3f, button.color.a);
        Seconds(1);
        Assert.True(a.IsVisited);
        Assert.Equal(0, cam.yawAngle);
        Assert.Equal(1, button.color.a);
        Seconds(3);
        Assert.True(crane.GetBool("Reach_down") && Part(a).activeSelf);
        Exit(a, car); Enter(b, car); Seconds(1.1f);
        Is(GameState.Finished);
    }

    [Fact]
    public void GarbageTruckLiftsAndEmptiesTheTrashAndLeavesTheEndToTheFinish()
    {
        Stage();
        Transform trash = Truck();
        CheckpointForGarbageTruck g = Zone<CheckpointForGarbageTruck>(0, 10);
        g.parkTime = 5;
        GameFinishMonitor finish = Add<GameFinishMonitor>();
        LoadAndStart();
        Assert.False(trash.gameObject.activeSelf);
        Enter(g, car); Seconds(4);
        Assert.True(trash.gameObject.activeSelf && !Part(g).activeSelf);
        Assert.Equal(2.8, trash.localPosition.y, 1); Near(-60, trash.localEulerAngles.x);
        Near(90, cam.yawAngle);
        Assert.Equal(0.3f, button.color.a);
        Seconds(1.2f);
        Assert.True(g.IsVisited && !trash.gameObject.activeSelf);
        Assert.Equal(0, cam.yawAngle);
        Assert.Equal(1, button.color.a);
        Is(GameState.Playing);
        Enter(finish, car); Seconds(0.1f);
        Is(GameState.Finished);
    }

    [Fact]
    public void CannonSpraysTheFireUntilItIsOutAndTheLastOneEndsTheLevel()
    {
        Stage(true);
        CheckpointWithFire a = Zone<CheckpointWithFire>(0, 10), b = Zone<CheckpointWithFire>(1, 20);
        LoadAndStart();
        Assert.True(Fire(a).isPlaying && Fire(b).isPlaying);
        Enter(a, car); Seconds(0.5f);
        Assert.True(water.isPlaying && water.GetComponent<Renderer>().enabled);
        Assert.Equal(Part(a).transform, water.collision.GetPlane(0));
        Near(90, cannon.eulerAngles.y); Near(90, cam.yawAngle);
        Assert.Equal(0.3f, button.color.a);
        Seconds(5);
        Assert.False(water.isPlaying || Fire(a).isPlaying);
        Near(30, cannon.eulerAngles.y);
        Assert.Equal(0, cam.yawAngle);
        Assert.Equal(1, button.color.a);
        Exit(a, car); Enter(b, car); Seconds(3.2f);
        Is(GameState.Finished);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ArrowPointsAtTheWaypointThenAtTheFinishOrTheGhost(bool ghost)
    {
        car = Level();
        Add<FollowIndicator>().carIndicator = Add<TranslatePosition>();
        Add<GhostManager>().loadGhostAssetOnStart = ghost;
        GhostPrefab();
        GameObject holder = new GameObject("Arrows");
        holder.SetActive(false);
        WaypointArrow arrow = holder.AddComponent<WaypointArrow>();
        arrow.arrowMaterial = new Material();
        arrow.waypointArrowPrefab = new GameObject("Arrow");
        Child(arrow.waypointArrowPrefab, "Tip");
        Resources.Register("Arrow", arrow.waypointArrowPrefab);
        holder.SetActive(true);
        Checkpoint c = AddCheckpoint<Checkpoint>(0, new Vector3(20, 0, 0));
        Add<GameFinishMonitor>().transform.position = new Vector3(20, 0, 40);
        LoadAndStart();
        if (ghost)
            GhostManager.Instance.ghostCar.transform.position = new Vector3(-40, 0, 0);
        Seconds(3);
        Transform tip = car.transform.GetChild(car.transform.childCount - 1).GetChild(0);
        Near(87.1f, tip.eulerAngles.y);
        Enter(c, car); Seconds(1.2f);
        Near(ghost ? 270.9f : 0, tip.eulerAngles.y);
        // Its holder gone, a restart leaves the arrow on the car.
        UnityEngine.Object.Destroy(holder);
        EngineLoop.Step();
        GameManager.Instance.RestartGame();
        Assert.Same(car.transform, tip.parent.parent);
    }

    [Fact]
    public void WaypointVisualTakesSizePositionColourWhenAllowedAndVisibility()
    {
        GameObject go = new GameObject("Visual");
        go.SetActive(false);
        Renderer r = Child(go, "Particles").AddComponent<Renderer>();
        r.transform.localScale = new Vector3(2, 4, 2);
        r.sharedMaterial = new Material { color = new Color(1, 0, 0, 0.8f) };
        ParticleWaypointVisualNEW v = go.AddComponent<ParticleWaypointVisualNEW>();
        v.renderers = new[] { r };
        go.SetActive(true);
        v.Size = new Vector3(4, 4, 4);
        v.Position = new Vector3(1, 0, 2);
        Assert.True(r.bounds.size == new Vector3(4, 2, 4) && go.transform.position == new Vector3(1, 0.05f, 2));
        v.Color = new Color(0, 0, 1);
        Assert.Equal(new Color(1, 0, 0, 0.8f), r.sharedMaterial.color);
        v.allowColorChanges = true;
        v.Visibility = 0.5f;
        v.Color = new Color(0, 0, 1);
        Assert.Equal(new Color(0, 0, 1, 0.4f), r.sharedMaterial.color);
        v.Enabled = false;
        Assert.False(go.activeInHierarchy);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void NoCraneOrTrashAnimationStartsWhileRewinding(bool crane)
    {
        Stage();
        Animator arm = Crane();
        Transform trash = Truck();
        Checkpoint c = crane ? Zone<CheckpointForCrane>(0, 10) : Zone<CheckpointForGarbageTruck>(0, 10);
        LoadAndStart();
        GameStateRecorder.Instance.StartRewind();
        Enter(c, car); Seconds(0.5f);
        Assert.False(arm.GetBool("Reach_up") || trash.gameObject.activeSelf);
        Assert.Equal(0, cam.yawAngle);
        GameStateRecorder.Instance.StopRewind(); Seconds(0.1f);
        Assert.True(crane ? arm.GetBool("Reach_up") : trash.gameObject.activeSelf);
    }

    [Fact]
    public void RewindStopsTheCannonAndPutsItBack()
    {
        Stage(true);
        CheckpointWithFire f = Zone<CheckpointWithFire>(0, 10);
        LoadAndStart();
        Enter(f, car); Seconds(0.1f);
        Assert.InRange(cannon.localEulerAngles.y, 35, 85);
        GameStateRecorder.Instance.StartRewind(); Seconds(0.5f);
        Assert.False(water.isPlaying || water.GetComponent<Renderer>().enabled);
        Near(30, cannon.localEulerAngles.y); Near(0, barrel.localEulerAngles.x);
    }

    [Fact]
    public void FireLightsForTheNextTwoIndexesGoesOutForItsOwnAndRestartsAsAtTheStart()
    {
        Stage(true);
        CheckpointWithFire[] f = Enumerable.Range(0, 4).Select(i => Zone<CheckpointWithFire>(i, 10 + 10 * i)).ToArray();
        LoadAndStart();
        Assert.Equal(new[] { true, true, false, false }, f.Select(c => Fire(c).isPlaying));
        Enter(f[0], car); Seconds(1.2f);
        Assert.Equal(new[] { false, true, true, false }, f.Select(c => Fire(c).isPlaying));
        Exit(f[0], car); Enter(f[1], car); Seconds(1.2f);
        Assert.Equal(new[] { false, false, true, true }, f.Select(c => Fire(c).isPlaying));
        GameManager.Instance.RestartGame();
        Assert.Equal(new[] { true, true, false, false }, f.Select(c => Fire(c).isPlaying));
    }
}
