using System;
using System.IO;
using System.Linq;
using DataManagement;
using ParkingGame;
using ParkingGame.GameConfiguration;
using Performance;
using Settings;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class DeviceDataTests : Scene
{
    // A scene object whose fields are set before it wakes, as a loaded scene's are.
    static T Placed<T>(Action<T> set = null) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        if (set != null)
            set(c);
        go.SetActive(true);
        return c;
    }

    static void WriteResource(string path, byte[] data)
    {
        path = Path.Combine(AppContext.BaseDirectory, "Resources", "DeviceDataTests", path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    [Theory]
    [InlineData(8, 4096, true, true)]
    [InlineData(4, 4096, true, false)]
    [InlineData(2, 4096, false, false)]
    public void ImageEffectsAreOnForFastDevicesOnly(int cores, int memory, bool bloom, bool depth)
    {
        SystemInfo.processorCount = cores;
        SystemInfo.systemMemorySize = memory;
        Car car = Level();
        GameObject cam = new GameObject("Camera");
        cam.AddComponent<BloomOptimized>();
        cam.AddComponent<BloomPerformance>();
        cam.AddComponent<SunShafts>();
        cam.AddComponent<SunshaftDisable>();
        DepthOfField dof = cam.AddComponent<DepthOfField>();
        cam.AddComponent<DoFVehicleLoaded>();
        LoadAndStart();
        Assert.Equal(bloom, cam.GetComponent<BloomOptimized>().enabled);
        Assert.Equal(bloom, cam.GetComponent<SunShafts>().enabled);
        Assert.Equal(depth, dof.enabled);
        Assert.Equal(depth ? car.transform : null, dof.focus.transform);
    }

    [Theory]
    [InlineData(1, 8192, 0)]
    [InlineData(2, 8192, 1)]
    [InlineData(3, 8192, 1)]
    [InlineData(4, 8192, 2)]
    [InlineData(7, 8192, 2)]
    [InlineData(8, 8192, 3)]
    [InlineData(8, 1023, 0)]
    [InlineData(8, 1024, 1)]
    [InlineData(8, 2047, 1)]
    [InlineData(8, 2048, 2)]
    [InlineData(8, 4095, 2)]
    [InlineData(8, 4096, 3)]
    public void DeviceClassChangesAtEachBoundary(int cores, int memory, int expected)
    {
        SystemInfo.processorCount = cores;
        SystemInfo.systemMemorySize = memory;
        Assert.True(DevicePerformance.Instance.ClassSlowerEqual((DevicePerformanceClass)expected));
        Assert.True(expected == 0 || !DevicePerformance.Instance.ClassSlowerEqual((DevicePerformanceClass)(expected - 1)));
    }

    [Theory]
    [InlineData(960, 720, 4096, "hi")]
    [InlineData(1024, 600, 4096, "hi")]
    [InlineData(960, 640, 4096, "lo")]
    [InlineData(1280, 720, 512, "lo")]
    public void TexturesLoadByScreenAndMemory(int width, int height, int memory, string res)
    {
        Screen.width = width;
        Screen.height = height;
        SystemInfo.systemMemorySize = memory;
        foreach (string name in new[] { "hi", "hi_a", "lo", "lo_a" })
            WriteResource("Textures/" + name + ".png", new byte[] { 0 });
        Material alpha = new Material(), plain = new Material(), own = new Material();
        alpha.SetTexture("_AlphaTex", null);
        Texture2D ownTexture = new Texture2D(4, 4);
        own.mainTexture = ownTexture;
        Placed<TextureQualityLoader>(t => t.materialData = new[] { alpha, plain, own }.Select(m => new TextureQualityLoader.MaterialData
        {
            material = m,
            pathHiResAndroid_no_alpha = "DeviceDataTests/Textures/hi",
            pathHiResAndroid_alpha = "DeviceDataTests/Textures/hi_a",
            pathLowResAndroid_no_alpha = "DeviceDataTests/Textures/lo",
            pathLowResAndroid_alpha = "DeviceDataTests/Textures/lo_a"
        }).ToArray());
        Assert.Equal(res, alpha.mainTexture.name);
        Assert.Equal(res + "_a", alpha.GetTexture("_AlphaTex").name);
        Assert.Equal(res, plain.mainTexture.name);
        Assert.False(plain.HasProperty("_AlphaTex"));
        Assert.Same(ownTexture, own.mainTexture);
    }

    [Fact]
    public void SmogStartsAfterTheEngineAndFollowsThePlanesSpeed()
    {
        Level();
        GameObject plane = new GameObject("Concorde");
        plane.AddComponent<FlyScript>();
        ConcordeEngineSmog engine = plane.AddComponent<ConcordeEngineSmog>();
        engine.smog = Child(plane, "Smog").AddComponent<ParticleSystem>();
        engine.startEngine = Child(plane, "StartEngine").AddComponent<ParticleSystem>();
        LoadAndStart();
        Assert.True(engine.startEngine.isPlaying);
        Assert.False(engine.smog.isPlaying);
        for (int i = 0; i < 40; i++)
        {
            plane.transform.position += new Vector3(0, 0, 0.5f);
            EngineLoop.Step();
        }
        Assert.True(engine.smog.isPlaying);
        Assert.Equal(25f, engine.smog.startSpeed, 2);
    }

    [Fact]
    public void ObjectsShowOrHideByTheLevelsModeAndVehicle()
    {
        GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
        GameSettings.Instance.levelSettings.VehicleType = VehicleType.FordGT2005;
        Assert.False(Placed<DisableObjectInMode>(c => c.gameMode = new[] { GameMode.Sandbox }).gameObject.activeSelf);
        Assert.True(Placed<DisableObjectInMode>(c => c.gameMode = new[] { GameMode.Career }).gameObject.activeSelf);
        Assert.True(Placed<EnableObjectForVehicle>(c => c.vehicles = new[] { VehicleType.Fire_truck, VehicleType.FordGT2005 }).gameObject.activeSelf);
        Assert.False(Placed<EnableObjectForVehicle>(c => c.vehicles = new[] { VehicleType.Fire_truck }).gameObject.activeSelf);
        Assert.False(Placed<EnableObjectForVehicle>(c => { c.vehicles = new[] { VehicleType.FordGT2005 }; c.disableForSelected = true; }).gameObject.activeSelf);
        ToggleObjectInSandboxMode sandboxOnly = Placed<ToggleObjectInSandboxMode>(c => c.ActiveInSandbox = true);
        ToggleObjectInSandboxMode careerOnly = Placed<ToggleObjectInSandboxMode>();
        Assert.True(sandboxOnly.gameObject.activeSelf);
        Assert.False(careerOnly.gameObject.activeSelf);
        GameSettings.Instance.levelSettings.GameMode = GameMode.Career;
        careerOnly.gameObject.SetActive(true);
        Assert.True(careerOnly.gameObject.activeSelf);
    }

    [Fact]
    public void DocsDataIsKeptInPrefsAcrossARestart()
    {
        new DocsDataManager().SaveData("Progress/levels", new[] { 3, 5 });
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("Progress/levels")));
        EngineLoop.Reset();
        Assert.Equal(new[] { 3, 5 }, new DocsDataManager().LoadData<int[]>("Progress/levels"));
    }

    [Fact]
    public void AnOldDataFileMovesIntoPrefsAndANeverSavedPathIsDefault()
    {
        string file = Path.Combine(Application.persistentDataPath, "Progress", "old.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, Serializer.Serialize(new[] { 7 }));
        Assert.Equal(new[] { 7 }, new DocsDataManager().LoadData<int[]>("Progress/old"));
        Assert.False(File.Exists(file));
        EngineLoop.Reset();
        Assert.Equal(new[] { 7 }, new DocsDataManager().LoadData<int[]>("Progress/old"));
        Assert.Null(new DocsDataManager().LoadData<int[]>("Progress/never"));
    }

    [Fact]
    public void ResourceDataAndSettingsLoadFromResources()
    {
        WriteResource("Data/bin.bytes", Serializer.Serialize(new[] { 1, 2 }));
        WriteResource("Data/xml.xml", System.Text.Encoding.UTF8.GetBytes("<ArrayOfInt><int>3</int><int>4</int></ArrayOfInt>"));
        Assert.Equal(new[] { 1, 2 }, new BinaryResourcesDataManager().LoadData<int[]>("DeviceDataTests/Data/bin"));
        Assert.Equal(new[] { 3, 4 }, new XMLResourcesDataManager().LoadData<int[]>("DeviceDataTests/Data/xml"));
        Assert.Null(new BinaryResourcesDataManager().LoadData<int[]>("DeviceDataTests/Data/missing"));
        Assert.Null(new XMLResourcesDataManager().LoadData<int[]>("DeviceDataTests/Data/missing"));
        Assert.Equal(ScoringMode.Time, GameConfig.Load().ScoringMode);
    }
}
