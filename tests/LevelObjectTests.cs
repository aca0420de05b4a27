using System.Linq;
using ParkingGame;
using ParkingGame.Gameplay;
using PortCustoms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelObjectTests : Scene
{
    Collider brush;
    CleaningAreaManager cleaning;

    // The sweeper: the player's car with a snow plow and its brush on "SandCleaner"; the manager with its border and two icons.
    void Sweeper()
    {
        Car car = Level();
        brush = Child(car.gameObject, "Brush").AddComponent<BoxCollider>();
        brush.gameObject.layer = LayerMask.NameToLayer("SandCleaner");
        Child(car.gameObject, "Plow").AddComponent<SnowPlow>().gameObject.AddComponent<ParticleSystem>();
        Add<PlayerInput>();
        cleaning = Add<CleaningAreaManager>();
        cleaning.border = Add<GameObjectAnimation>("Border");
        cleaning.border.endPosition = Vector3.up;
        cleaning.areasProgress = new[] { Icon(), Icon() };
    }

    static ProgressIcon Icon()
    {
        ProgressIcon icon = Add<ProgressIcon>();
        icon.bar = icon.gameObject.AddComponent<Image>();
        icon.visible = Child(icon.gameObject, "Visible");
        icon.ok = Child(icon.gameObject, "OK");
        icon.txt = Child(icon.gameObject, "Text");
        return icon;
    }

    static CleaningArea Area(int spots)
    {
        CleaningArea area = Add<CleaningArea>();
        area.mainRend = area.gameObject.AddComponent<Renderer>();
        GameObject main = Child(area.gameObject, "Main");
        main.AddComponent<BoxCollider>();
        area.mainCollider = main.AddComponent<CleaningAreaMainCollider>();
        for (int i = 0; i < spots; i++)
            Child(area.gameObject, "Spot").AddComponent<BoxCollider>().gameObject.AddComponent<CleaningAreaCollider>();
        return area;
    }

    // The brush drives into the area (from its first spot on) and over its spots from..to-1.
    void Sweep(CleaningArea area, int from, int to)
    {
        if (from == 0)
            area.mainCollider.gameObject.SendMessage("OnTriggerEnter", brush);
        foreach (CleaningAreaCollider spot in area.cleaningAreaColliders.Skip(from).Take(to - from))
        {
            spot.gameObject.SendMessage("OnTriggerEnter", brush);
            spot.gameObject.SendMessage("OnTriggerExit", brush);
        }
        Seconds(1);
    }

    float Border { get { return cleaning.border.transform.localPosition.y; } }

    static GameState State { get { return GameManager.Instance.GameState; } }

    [Fact]
    public void SweepingFillsTheIconsCleanAreasEndTheLevelAndGearsTurnThePlow()
    {
        Sweeper();
        CleaningArea first = Area(4), second = Area(4);
        LoadAndStart();
        Seconds(1);
        Assert.Equal(1f, Border);
        Sweep(first, 0, 2);
        Assert.True(Object.FindObjectOfType<SnowPlow>().GetComponent<ParticleSystem>().isPlaying);
        Assert.InRange(first.progressIcon.bar.fillAmount, 0.2f, 0.5f);
        Sweep(first, 2, 4);
        Seconds(1);
        Assert.Equal(1f, first.progressIcon.bar.fillAmount);
        Assert.True(first.progressIcon.ok.activeSelf && !first.mainRend.enabled);
        Assert.Equal(GameState.Playing, State);
        Sweep(second, 0, 4);
        Assert.Equal(GameState.Finished, State);
        Assert.Equal(0f, Border);
        Transform plow = Object.FindObjectOfType<SnowPlow>().transform;
        PlayerInput.Instance.RegisterInput(PlayerInput.InputActions.GearDown);
        Assert.Equal(180f, plow.localEulerAngles.y, 3);
        PlayerInput.Instance.RegisterInput(PlayerInput.InputActions.GearUp);
        Assert.Equal(0f, plow.localEulerAngles.y, 3);
    }

    [Fact]
    public void AnAreaIsCleanPast95Percent()
    {
        Sweeper();
        CleaningArea area = Area(25);
        LoadAndStart();
        Sweep(area, 0, 23);
        Assert.False(area.isCleaned);
        Sweep(area, 23, 24);
        Assert.True(area.isCleaned);
        Assert.Equal(GameState.Finished, State);
    }

    [Fact]
    public void RestartMakesACleanAreaDirtyAgain()
    {
        Sweeper();
        CleaningArea area = Area(2);
        LoadAndStart();
        Sweep(area, 0, 2);
        GameManager.Instance.RestartGame();
        Assert.False(area.isCleaned);
        Assert.True(area.mainRend.enabled && area.mainCollider.mainCollider.enabled);
        Sweep(area, 0, 1);
        Assert.Equal(GameState.Playing, State);
        Sweep(area, 1, 2);
        Assert.Equal(GameState.Finished, State);
    }

    [Fact]
    public void RewindHidesTheBorderAndRecordingShowsItOnlyWhilePlaying()
    {
        Sweeper();
        Area(1);
        LoadAndStart();
        GameStateRecorder.Instance.StartRewind();
        Seconds(1);
        Assert.Equal(0f, Border);
        GameStateRecorder.Instance.StopRewind();
        Seconds(1);
        Assert.Equal(1f, Border);
        GameStateRecorder.Instance.StartRewind();
        GameManager.Instance.IsPaused = true;
        GameStateRecorder.Instance.StopRewind();
        Seconds(1);
        Assert.Equal(0f, Border);
    }

    // A gate: its box (size 1 about its centre) over a bar turning `turn` degrees about Y from `fromY`.
    static PortScriptAnimations Gate(float x, float turn = 90, float fromY = 0, bool random = false)
    {
        GameObject go = new GameObject("Gate");
        go.SetActive(false);
        go.AddComponent<BoxCollider>();
        PortScriptAnimations bar = Child(go, "Bar").AddComponent<PortScriptAnimations>();
        go.transform.position = new Vector3(x, 0, 0);
        bar.transform.localRotation = Quaternion.Euler(0, fromY, 0);
        bar.axisToMoveIn = PortAnimationAxis.Y;
        bar.transformType = PortAnimationTransformType.Rotation;
        bar.distanceToCover = bar.minDistanceToCover = turn;
        bar.animationSpeed = 1;
        bar.isRandomMoving = random;
        bar.minTimeBetweenAnimations = bar.maxTimeBetweenAnimations = 0.1f;
        go.AddComponent<PortScriptAnimationTrigger>();
        go.SetActive(true);
        return bar;
    }

    static float Y(PortScriptAnimations bar)
    {
        return bar.transform.localEulerAngles.y;
    }

    static Transform TrafficCar()
    {
        GameObject go = new GameObject("TrafficCar");
        go.layer = LayerMask.NameToLayer("TrafficCar");
        return go.AddComponent<BoxCollider>().transform;
    }

    [Fact]
    public void OneCarOpensTheGateNoneClosesItRandomGatesMoveAndRestartPutsThemBack()
    {
        Car car = Level();
        PortScriptAnimations gate = Gate(50), random = Gate(-50, 90, 0, true);
        Transform traffic = TrafficCar();
        LoadAndStart();
        car.transform.position = gate.transform.position;
        Seconds(0.6f);
        Assert.InRange(Y(random), 1f, 359f);
        Seconds(1.4f);
        Assert.Equal(90f, Y(gate), 3);
        car.transform.position = Vector3.zero;
        Seconds(2);
        Assert.Equal(0f, Y(gate), 3);
        traffic.position = gate.transform.position;
        Seconds(2);
        Assert.Equal(90f, Y(gate), 3);
        GameManager.Instance.RestartGame();
        Assert.Equal(0f, Y(gate), 3);
        Assert.Equal(0f, Y(random), 3);

        // A gate moving across zero, as a random move or a rewound one may.
        PortScriptAnimations slide = Add<PortScriptAnimations>();
        slide.animationSpeed = 1;
        slide.startingValue = slide.currentValue = -5;
        slide.desiredValue = 5;
        slide.TriggerStartGateAnimation();
        Seconds(1.1f);
        Assert.Equal(5, slide.transform.localPosition.z);
    }

    [Fact]
    public void GateClosesOnceNoCarIsLeftAndForgetsItsCarsOnRestartAndContinueCheck()
    {
        Car car = Level();
        PortScriptAnimations gate = Gate(50);
        Transform traffic = TrafficCar();
        LoadAndStart();
        car.transform.position = traffic.position = gate.transform.position;
        Seconds(2);
        car.transform.position = Vector3.zero;
        Seconds(2);
        Assert.Equal(90f, Y(gate), 3);
        traffic.position = Vector3.zero;
        Seconds(2);
        Assert.Equal(0f, Y(gate), 3);
        traffic.position = gate.transform.position + Vector3.right * 0.8f;
        Seconds(2);
        Assert.Equal(0f, Y(gate), 3);
        traffic.position = gate.transform.position;
        Seconds(2);
        GameManager.Instance.RestartGame();
        Seconds(2);
        Assert.Equal(90f, Y(gate), 3);
        int starts = 0;
        gate.AnimationStarted += () => starts++;
        GameStateRecorder.Instance.StartRewind();
        Seconds(1);
        Assert.Equal(1, starts);
    }

    [Fact]
    public void RandomRotatingGateTurnsBackRatherThanPast180()
    {
        Level();
        PortScriptAnimations gate = Gate(-50, 30, 170, true);
        gate.animationSpeed = 5;
        LoadAndStart();
        float max = 0, min = 180;
        for (int i = 0; i < 3000; i++)
        {
            EngineLoop.Step();
            max = System.Math.Max(max, gate.currentValue);
            min = System.Math.Min(min, gate.currentValue);
        }
        Assert.InRange(max, 170f, 180f);
        Assert.True(min < 140);
    }

    static GameObject[] Lights(GameObject parent)
    {
        return new[] { Child(parent, "Light"), Child(parent, "Light"), Child(parent, "Light") };
    }

    static DelayStart Countdown()
    {
        GameObject go = new GameObject("DelayStart");
        go.SetActive(false);
        DelayStart delay = go.AddComponent<DelayStart>();
        delay.number = go.AddComponent<exSpriteFont>();
        delay.RedLights = Lights(go);
        delay.GreenLights = Lights(go);
        delay.LightFrames = Lights(go);
        go.SetActive(true);
        return delay;
    }

    [Fact]
    public void CountdownShowsRedLights321GoGreenLightsThenLetsTheCarDrive()
    {
        Car car = Level();
        DelayStart delay = Countdown();
        LoadAndStart();
        Assert.True(delay.RedLights.All(l => l.activeSelf) && !delay.GreenLights.Any(l => l.activeSelf));
        Assert.False(car.CanDrive);
        Seconds(0.5f);
        string shown = "";
        for (int i = 0; i < 4; i++)
        {
            Seconds(1);
            shown += delay.number.text + " ";
            Assert.Equal(System.Math.Max(2 - i, 0), delay.RedLights.Count(l => l.activeSelf));
            Assert.Equal(i == 3, car.CanDrive);
        }
        Assert.Equal("3 2 1 GO! ", shown);
        Assert.True(delay.GreenLights.All(l => l.activeSelf));
        Seconds(1);
        Assert.Equal("", delay.number.text);
        Assert.DoesNotContain(delay.LightFrames, l => l.activeSelf);
    }

    [Fact]
    public void CarCannotDriveBeforeGoEvenWhenTheLevelLoadsAgainMidCountdown()
    {
        Car car = Level();
        DelayStart delay = Countdown();
        LoadAndStart();
        Seconds(2.5f);
        GameManager.Instance.LoadLevel();
        Seconds(2);
        Assert.Equal("2", delay.number.text);
        Assert.False(car.CanDrive);
        Seconds(2);
        Assert.Equal("GO!", delay.number.text);
        Assert.True(car.CanDrive);
    }
}
