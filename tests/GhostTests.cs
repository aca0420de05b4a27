using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyroRex;
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;
using Xunit;

public class GhostTests : Scene
{
    const string Name = "ghost_Normal_Career_FordGT2005_level3";
    static string Saved { get { return Path.Combine(Application.persistentDataPath, "Ghosts", Name + ".bin"); } }
    static float Elapsed { get { return GameManager.Instance.ElapsedTime; } }

    // The level with FollowIndicator, GhostManager and the ghost prefab registered for Resources.Load.
    static Car Ghostly(bool record = false)
    {
        LevelSettings level = GameSettings.Instance.levelSettings;
        level.VehicleType = VehicleType.FordGT2005;
        level.LevelName = "level3";
        Car car = Level();
        FollowIndicator follow = Add<FollowIndicator>();
        follow.carIndicator = Child(follow.gameObject, "CarIndicator").AddComponent<TranslatePosition>();
        GhostManager ghosts = Add<GhostManager>();
        ghosts.recordOnStart = ghosts.saveOnGameFinish = record;
        GhostPrefab();
        return car;
    }

    // Records at the given times; the body at x = 10 * time unless xs are given.
    static GhostRecordsTable Table(float time, float[] times, float[] xs = null)
    {
        GhostRecord[] data = times.Select((t, i) => new GhostRecord(new Vector3(xs == null ? 10 * t : xs[i], 0, 0), Quaternion.identity, Quaternion.identity, Quaternion.identity, t)).ToArray();
        return new GhostRecordsTable(data.Length, data, time);
    }

    static float[] Steps(int count, float step)
    {
        return Enumerable.Range(0, count).Select(i => i * step).ToArray();
    }

    // The level started, a recorded table loaded (LoadGhost) and played for the given seconds.
    static GhostPlayer Replay(GhostRecordsTable table, float seconds)
    {
        LoadAndStart();
        GhostManager.Instance.LoadGhost(VehicleType.FordGT2005, table);
        GhostManager.Instance.PlayGhost();
        Seconds(seconds);
        return GhostManager.Instance.ghostCar;
    }

    static T Zone<T>(float x) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    // Steps the frame loop while requests run, until done or about 10 s.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineLoop.Step();
            Thread.Sleep(10);
        }
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Theory, InlineData(false), InlineData(true)]
    public void AWonDriveIsSavedAsAGhost(bool afterRestart)
    {
        Car car = Ghostly(true);
        GameFinishMonitor finish = Zone<GameFinishMonitor>(20);
        LoadAndStart();
        for (int x = 1; afterRestart && x <= 30; x++)
        {
            car.transform.position = new Vector3(-x, 0, 0);
            Seconds(0.1f);
        }
        if (afterRestart)
            GameManager.Instance.RestartGame();
        for (int x = 1; x <= 10; x++)
        {
            car.transform.position = new Vector3(x, 0, 0);
            Seconds(0.1f);
        }
        Enter(finish, car);
        Seconds(0.1f);
        Assert.Equal(LevelEndStatus.WIN, GameManager.Instance.GameResult);
        GhostRecordsTable ghost = Serializer.Deserialize<GhostRecordsTable>(File.ReadAllBytes(Saved));
        GhostRecord[] d = ghost.Data;
        Assert.True(ghost.Count >= 10 && ghost.Time > 1 && d[0].FrameTime < 0.1f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GhostRecorder>());
        Assert.Equal(ghost.Time, d[ghost.Count - 1].FrameTime);
        Assert.Equal(20, d[ghost.Count - 1].BodyPosition_x);
        Assert.All(d.Skip(1).Select((r, i) => r.FrameTime > d[i].FrameTime && r.BodyPosition_x >= d[i].BodyPosition_x), Assert.True);
        Assert.Contains(d, r => r.BodyPosition_x == 5);
        Assert.Equal(File.ReadAllBytes(Saved), GhostManager.Instance.LoadFromFile(".bin"));
    }

    // Without a recorder (nothing asked to record) the level still ends and nothing is saved.
    [Theory]
    [InlineData(0f, true, true)]
    [InlineData(30f, true, false)]
    [InlineData(0f, false, false)]
    public void AFailedLevelSavesAGhostOnlyWithoutABestTime(float best, bool record, bool saved)
    {
        Ghostly(record);
        GhostManager.Instance.saveOnGameFinish = true;
        LoadAndStart();
        GameManager.Instance.CurrentScoreData.TimeBest = best;
        Seconds(0.5f);
        GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
        Assert.Equal(saved, File.Exists(Saved));
        Assert.Equal(GameState.Finished, GameManager.Instance.GameState);
    }

    // A recording started again after a save holds only its own records, timed from its start in independent
    // mode; one longer than the 6000 records the recorder holds keeps its first 6000.
    [Fact]
    public void ARecordingStartedAgainSavesOnlyItsOwnDrive()
    {
        Car car = Ghostly(true);
        LoadAndStart();
        Seconds(1);
        GhostRecorder recorder = car.GetComponent<GhostRecorder>();
        recorder.Save();
        recorder.Record(true);
        Seconds(1);
        recorder.Save();
        GhostRecordsTable ghost = Serializer.Deserialize<GhostRecordsTable>(File.ReadAllBytes(Saved));
        Assert.InRange(ghost.Count, 8, 12);
        Assert.All(ghost.Data, r => Assert.InRange(r.FrameTime, 0, 1.05f));
        recorder.Record(false);
        Seconds(730);
        recorder.Save();
        Assert.Equal(6000, Serializer.Deserialize<GhostRecordsTable>(File.ReadAllBytes(Saved)).Count);
    }

    [Fact]
    public void LoadFromFileAnswersNullForAMissingFile()
    {
        Ghostly();
        LoadAndStart();
        Assert.Null(GhostManager.Instance.LoadFromFile(".bin"));
        Add<GhostLevelElement>();
        Assert.Null(GhostManager.Instance.LoadFromFile(".bin"));
    }

    // Plain: plays from the start and its end fails the level; with a GhostTrigger: the car entering it
    // (a collider on its root) or delayStart starts it, and the ghost entering a GhostGameOverTrigger fails the level.
    [Theory]
    [InlineData(0f, false)]
    [InlineData(0f, true)]
    [InlineData(1f, true)]
    public void ALevelGhostReplaysItsDriveInGameTime(float delay, bool trigger)
    {
        Car car = Ghostly();
        Resources.Register("Ghosts/GhostsFiles/" + Name, new TextAsset(Serializer.Serialize(Table(2, Steps(21, 0.1f)))));
        Add<GhostLevelElement>().delayStart = delay;
        GhostTrigger gate = trigger ? Zone<GhostTrigger>(3) : null;
        GhostGameOverTrigger over = Zone<GhostGameOverTrigger>(10);
        LoadAndStart();
        GhostPlayer ghost = GhostManager.Instance.ghostCar;
        float start = 0;
        if (trigger)
        {
            Seconds(0.5f);
            Assert.Equal(GhostPlayer.State.idle, ghost.state);
            if (delay == 0)
                gate.gameObject.SendMessage("OnTriggerEnter", car.gameObject.AddComponent<BoxCollider>());
            for (int i = 0; i < 100 && ghost.state == GhostPlayer.State.idle; i++)
                EngineLoop.Step();
            start = Elapsed;
            Assert.InRange(start, Math.Max(delay, 0.5f) - 0.03f, Math.Max(delay, 0.5f) + 0.03f);
        }
        Seconds(0.55f);
        Assert.Equal(10 * (Elapsed - start), ghost.transform.position.x, 0.01f);
        Seconds(0.5f);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
        if (trigger)
            over.gameObject.SendMessage("OnTriggerEnter", ghost.GetComponent<Collider>());
        else
            Seconds(1);
        Assert.Equal((GameState.Finished, LevelEndStatus.FAIL), (GameManager.Instance.GameState, GameManager.Instance.GameResult));
    }

    [Theory]
    [InlineData(1.25f, new float[] { 0, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2 })]
    [InlineData(0.75f, new float[] { 0, .1f, .2f, .3f, .4f, .5f, .6f, .7f, .8f, 2 })]
    public void TheGhostFindsItsFrameWhenTheEstimateIsAheadOrBehind(float seconds, float[] times)
    {
        Ghostly();
        GhostPlayer ghost = Replay(Table(2, times), seconds);
        Assert.Equal(10 * Elapsed, ghost.transform.position.x, 0.01f);
    }

    [Fact]
    public void RecordsWithoutFrameTimesReplayByProgress()
    {
        Ghostly();
        GhostPlayer ghost = Replay(Table(2, new float[10], Steps(10, 1)), 1.25f);
        Assert.Equal(5 * Elapsed, ghost.transform.position.x, 0.01f);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
    }

    [Fact]
    public void AOneRecordGhostStandsAtItsRecord()
    {
        Ghostly();
        GhostPlayer ghost = Replay(Table(2, new[] { 0.5f }), 0.1f);
        Assert.Equal(5, ghost.transform.position.x);
    }

    [Fact]
    public void HittingTheGhostShowsYouGotHimAndFinishesTheLevel()
    {
        Add<EndGameAnimation>();
        Car car = Ghostly();
        MessageDisplayManager messages = Add<MessageDisplayManager>();
        Add<Camera>().gameObject.AddComponent<PlacementManager>();
        messages.label = Add<exSpriteFont>().gameObject.AddComponent<MessageLabel>();
        Resources.Register("HUD/MessageLabel", messages.label.gameObject);
        GhostPlayer ghost = Replay(Table(2, Steps(21, 0.1f)), 0.5f);
        car.transform.position = ghost.transform.position;
        car.Rigidbody.velocity = new Vector3(5, 0, 0);
        ghost.gameObject.SendMessage("OnCollisionEnter", new Collision(CarCollider(car), new ContactPoint(car.transform.position, Vector3.up)));
        Assert.Contains(messages.labels, l => l.font.text == "You got him!");
        Assert.Equal(LevelEndStatus.WIN, GameManager.Instance.GameResult);
    }

    [Fact]
    public void AGhostFileAndDataReachTheUploadServer()
    {
        string store = Path.Combine(Application.persistentDataPath, "store");
        int port = FreePort();
        Process server = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "UploadServer.dll"), "--urls", "http://127.0.0.1:" + port, "--store", store, "--Logging:LogLevel:Default=Warning" });
        List<string> answers = new List<string>();
        Action<string> uploaded = answers.Add;
        ServerConnect.DataUploaded += uploaded;
        try
        {
            Until(() => { try { new TcpClient("127.0.0.1", port).Dispose(); return true; } catch (SocketException) { return false; } });
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            Car car = Ghostly(true);
            Add<ServerConnect>();
            LoadAndStart();
            car.transform.position = new Vector3(5, 0, 0);
            Seconds(0.5f);
            car.GetComponent<GhostRecorder>().Save(true);
            ServerConnect.SaveOnServer("<ghost/>", "notes.xml");
            WWWForm form = new WWWForm();
            form.AddField("level", "level3");
            ServerConnect.UploadData(form, "http://upload.example/FileUpload.php");
            Until(() => answers.Count == 2 && Directory.GetFiles(store).Length == 4);
            Assert.Equal(File.ReadAllBytes(Saved), File.ReadAllBytes(Directory.GetFiles(store, "*_" + Name + ".bin").Single()));
            Assert.Equal("level upload", File.ReadAllText(Path.Combine(store, "action.txt")));
            Assert.Equal("<ghost/>", File.ReadAllText(Directory.GetFiles(store, "*notes.xml").Single()));
            Assert.Equal("level3", File.ReadAllText(Path.Combine(store, "level.txt")));
            Assert.All(answers, a => Assert.StartsWith("stored: ", a));
        }
        finally
        {
            ServerConnect.DataUploaded -= uploaded;
            Environment.SetEnvironmentVariable("http_proxy", null);
            server.Kill(true);
            server.WaitForExit();
        }
    }

    [Fact]
    public void AServerThatRefusesRaisesFailedWhenConnectingWithServer()
    {
        string failed = null;
        Action<string> fail = s => failed = s ?? "";
        ServerConnect.FailedWhenConnectingWithServer += fail;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + FreePort());
        try
        {
            Ghostly();
            Add<ServerConnect>();
            LoadAndStart();
            GhostManager.Instance.Save(new byte[] { 1, 2 }, ".bin", true);
            Until(() => failed != null);
            Assert.NotNull(failed);
        }
        finally
        {
            ServerConnect.FailedWhenConnectingWithServer -= fail;
            Environment.SetEnvironmentVariable("http_proxy", null);
        }
    }
}
