using System.Collections.Generic;
using CyroRex;
using Garage;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Menu;
using ParkingGame.Scoring;
using ParkingGame.Story;
using Settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;
using Bracket = FollowIndicator.DistanceBracket;

public class HudTests : Scene
{
    // A level with the GUI camera and the message manager with its pool of labels from a prefab.
    static MessageDisplayManager Messages(int pool = 10)
    {
        Level();
        GameObject placement = new GameObject("Placement");
        Child(placement, "GuiCamera").AddComponent<Camera>();
        placement.AddComponent<PlacementManager>();
        GameObject prefab = new GameObject("Label");
        prefab.SetActive(false);
        prefab.AddComponent<exSpriteFont>();
        MessageDisplayManager messages = Add<MessageDisplayManager>();
        messages.label = prefab.AddComponent<MessageLabel>();
        messages.messageElementPool = pool;
        Resources.Register("HUD/Label", prefab);
        LoadAndStart();
        return messages;
    }

    static string Text(MessageDisplayManager m, int id)
    {
        return m.labels[id].font.text;
    }

    [Fact]
    public void MessagesShowOnTheLabelsUntilTheirTimeOrTheGameEnd()
    {
        MessageDisplayManager messages = Messages();
        int id = messages.DisplayMessage("Park here");
        Assert.Equal("Park here", Text(messages, id));
        Seconds(0.8f);
        Assert.Equal("", Text(messages, id));
        id = messages.DisplayMessage("Hurry", 0.1f, 10);
        GameManager.Instance.PlayEndGameAnimation();
        Assert.Equal("", Text(messages, id));
    }

    [Fact]
    public void AMessageWhereOneOfEqualPriorityShowsIsRefusedUntilItIsStopped()
    {
        MessageDisplayManager messages = Messages();
        int id = messages.DisplayMessage("First", 0.1f, 10);
        Assert.Equal(-1, messages.DisplayMessage("Second"));
        messages.StopMessageDisplay(-1);
        messages.StopMessageDisplay(10);
        Assert.Equal("First", Text(messages, id));
        messages.StopMessageDisplay(id);
        Assert.Equal("", Text(messages, id));
        Assert.Equal(1, messages.DisplayMessage("Second"));
    }

    [Fact]
    public void TextCaseModesApplyAndThePoolOfLabelsWraps()
    {
        MessageDisplayManager messages = Messages(2);
        messages.textDisplayMode = MessageDisplayManager.TextDisplayMode.ForceUpper;
        Assert.Equal(0, messages.DisplayMessage("Park Here", Vector3.zero));
        Assert.Equal("PARK HERE", Text(messages, 0));
        messages.textDisplayMode = MessageDisplayManager.TextDisplayMode.ForceLower;
        Assert.Equal(1, messages.DisplayMessage("Park Here", Vector3.up));
        Assert.Equal(0, messages.DisplayMessage("Third", Vector3.right));
        Assert.Equal("third", Text(messages, 0));
        Assert.Equal("park here", Text(messages, 1));
    }

    [Fact]
    public void TheBubbleSizesToItsTextAndHidesAfterItsTime()
    {
        MessageBubble bubble = Add<MessageBubble>();
        bubble.border = Child(bubble.gameObject, "Border").AddComponent<exSpriteBorder>();
        bubble.font = Child(bubble.gameObject, "Font").AddComponent<exSpriteFont>();
        bubble.margin = new Vector2(4, 2);
        GameObject slide = Child(bubble.gameObject, "Slide");
        BoxCollider box = slide.AddComponent<BoxCollider>();
        bubble.offscreenAnimation = slide.AddComponent<GameObjectAnimation>();
        bubble.offscreenAnimation.startPosition = Vector3.forward;
        bubble.idleAnimation = Child(slide, "Idle").AddComponent<GameObjectAnimation>();
        EngineLoop.Step();
        bubble.DisplayMessage("Hello", 1);
        Assert.Equal(3.4f, box.size.x, 3);
        Assert.Equal(1.2f, box.size.y, 3);
        Seconds(0.6f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        Seconds(1.6f);
        Assert.Equal(Vector3.forward, slide.transform.localPosition);
    }

    // A follow-the-car level: the indicator HUD, FollowVehicleFinish and a ghost standing still.
    Car car;

    FollowIndicator FollowLevel(bool ghosts = true)
    {
        car = Level();
        if (ghosts)
            Add<GhostManager>();
        FollowIndicator indicator = Add<FollowIndicator>();
        GameObject hud = indicator.gameObject;
        indicator.roundProgressVisibility = Child(hud, "Visibility").AddComponent<RoundProgress>();
        indicator.roundProgressDistance = Child(hud, "Distance").AddComponent<RoundProgress>();
        indicator.barProgress = Child(hud, "Bar").AddComponent<BarProgress>();
        indicator.carIndicator = Child(hud, "Car").AddComponent<TranslatePosition>();
        indicator.gameObjectAnimation = hud.AddComponent<GameObjectAnimation>();
        indicator.gameObjectAnimation.endPosition = Vector3.up;
        Add<FollowVehicleFinish>();
        GameSettings.Instance.levelSettings.VehicleType = VehicleType.CAT660;
        GhostPrefab();
        EngineLoop.Step();
        GameManager.Instance.LoadLevel();
        Quaternion q = Quaternion.identity;
        GhostRecord still = new GhostRecord(Vector3.zero, q, q, q, 0);
        if (ghosts)
            GhostManager.Instance.LoadGhost(VehicleType.CAT660, new GhostRecordsTable(3, new[] { still, still, still }));
        GameManager.Instance.StartGame();
        car.transform.position = Vector3.right * 10;
        return indicator;
    }

    [Fact]
    public void InAFollowLevelTheIndicatorShowsAndLosingTheCarFailsAndHidesIt()
    {
        FollowIndicator indicator = FollowLevel();
        bool lost = false;
        indicator.VisibilityTimePassed += () => lost = true;
        Seconds(1);
        Assert.True(indicator.IsEnabled);
        Assert.Equal(Vector3.up, indicator.transform.localPosition);
        car.transform.position = Vector3.right * 60;
        Seconds(2.9f);
        Assert.False(lost);
        Seconds(0.2f);
        Assert.True(lost);
        Assert.Equal(LevelEndStatus.FAIL, GameManager.Instance.GameResult);
        Seconds(0.6f);
        Assert.False(indicator.IsEnabled);
        Assert.Equal(Vector3.zero, indicator.transform.localPosition);
    }

    [Fact]
    public void AFollowLevelWithoutAGhostManagerShowsTheIndicator()
    {
        FollowIndicator indicator = FollowLevel(false);
        Seconds(1);
        Assert.True(indicator.IsEnabled);
        Assert.Equal(0.5f, indicator.Progress);
    }

    [Fact]
    public void EachDistanceZoneRaisesItsBracketAndAWrongDistanceHeldTooLongFails()
    {
        FollowIndicator indicator = FollowLevel();
        List<Bracket> brackets = new List<Bracket>();
        bool timedOut = false;
        indicator.WarningDistanceChanged += brackets.Add;
        indicator.DistanceTimePassed += () => timedOut = true;
        foreach (float x in new[] { 10f, 40f, 2f, 10f, 2f })
        {
            car.transform.position = Vector3.right * x;
            Seconds(1);
        }
        Assert.Equal(new[] { Bracket.TooFar, Bracket.TooClose, Bracket.JustRight, Bracket.TooClose }, brackets);
        Assert.False(timedOut);
        Seconds(4.1f);
        Assert.True(timedOut);
        Assert.Equal(GameState.Finished, GameManager.Instance.GameState);
    }

    [Fact]
    public void HudPartsShowComfortBrakingProgressAndTheLoadingScreenLeaves()
    {
        GameConfig config = GameConfigDataManager.Instance.Config;
        config.ScoringMode = ScoringMode.Comfort;
        try
        {
            car = Level();
            Add<ComfortPoints>();
            ComfortBar comfort = Add<ComfortBar>();
            comfort.scores = comfort.gameObject.AddComponent<exSpriteFont>();
            BrakingMeter braking = Add<BrakingMeter>();
            braking.brakingBar = braking.gameObject.AddComponent<exSprite>();
            braking.currentValue = 0.5f;
            ProgressIcon icon = Add<ProgressIcon>();
            icon.bar = icon.gameObject.AddComponent<Image>();
            icon.visible = icon.gameObject;
            icon.ok = Child(icon.visible, "Ok");
            icon.txt = Child(icon.visible, "Text");
            ShowLoading loading = Add<ShowLoading>();
            LoadAndStart();
            Assert.Equal(Vector3.right * 8000, loading.transform.localPosition);
            car.GetComponent<Rigidbody>().velocity = Vector3.forward * 10;
            Seconds(0.1f);
            Assert.True(comfort.gameObject.activeSelf);
            Assert.Equal("99", comfort.scores.text);
            Assert.Equal(251, braking.brakingBar.width, 3);
            icon.SetProgress(1);
            Seconds(3);
            Assert.Equal(1, icon.bar.fillAmount);
            Assert.True(icon.ok.activeSelf && !icon.txt.activeSelf);
        }
        finally
        {
            config.ScoringMode = ScoringMode.Time;
        }
    }

    [Fact]
    public void HudElementsSlideAwayForDialogsAndTheGameEndAndAreBackWhenItIsOver()
    {
        Level();
        Add<EndGameAnimation>();
        StoryManager story = Add<StoryManager>();
        StoryMissionDecription mission = Add<StoryMissionDecription>();
        GameObjectAnimation slide = Add<GameObjectAnimation>();
        slide.endPosition = Vector3.up;
        slide.gameObject.AddComponent<HUDElementAnimationController>().guiMembers = new GUIMember[0];
        LoadAndStart();
        story.StartDialog();
        Assert.Equal(Vector3.up, slide.transform.localPosition);
        mission.Close();
        Seconds(0.6f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        GameManager.Instance.PlayEndGameAnimation();
        Seconds(0.6f);
        Assert.Equal(Vector3.up, slide.transform.localPosition);
        Seconds(3);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
    }

    [Fact]
    public void MenuObjectsPlayWhenTheirMenuOpensAndRewindWhenItCloses()
    {
        MenuManager menus = Add<MenuManager>();
        MenuWindow options = Add<MenuWindow>("Options");
        MenuObjectAnimation menu = Add<MenuObjectAnimation>();
        menu.menuName = "Options";
        menu.anim = menu.gameObject.AddComponent<GameObjectAnimation>();
        menu.anim.endPosition = Vector3.up;
        ExBorderAnimation border = menu.borderAnim = menu.gameObject.AddComponent<ExBorderAnimation>();
        border.border = menu.gameObject.AddComponent<exSpriteBorder>();
        border.scale = true;
        border.startHeight = 1;
        border.endHeight = 5;
        EngineLoop.Step();
        menus.OpenMenu(Add<MenuWindow>("Shop"));
        Seconds(0.6f);
        Assert.Equal(Vector3.zero, menu.transform.localPosition);
        menus.OpenMenu(options);
        Seconds(0.6f);
        Assert.Equal(Vector3.up, menu.transform.localPosition);
        Assert.Equal(5, border.border.height);
        menus.CloseMenu(options);
        Assert.Equal(Vector3.zero, menu.transform.localPosition);
        Assert.Equal(1, border.border.height);
    }

    static Label NameLabel<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<exSpriteFont>();
        Label label = go.AddComponent<Label>();
        go.AddComponent<T>();
        return label;
    }

    [Fact]
    public void NameLabelsShowTheModeTheVehicleAliasAndTheLevelNumber()
    {
        Level();
        GameSettings.Instance.levelSettings.LevelName = "level12";
        GarageConfigDataManager.Instance.Config.CurrentVehicleType = VehicleType.Fire_truck;
        Label mode = NameLabel<SetGameModeName>(), vehicle = NameLabel<SetGarageVehicleName>(), level = NameLabel<SetLevelName>();
        mode.GetComponent<SetGameModeName>().displayNames = new[] { new SetGameModeName.GameModeDisplay { gameMode = GameMode.Sandbox, displayName = "FREE RIDE" } };
        LoadAndStart();
        Assert.Equal("Career", mode.Text);
        Assert.Equal("FIRE RESCUE", vehicle.Text);
        Assert.Equal("12", level.Text);
        GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
        GarageConfigDataManager.Instance.Config.CurrentVehicleType = VehicleType.Concept4x4;
        Assert.Equal("FREE RIDE", mode.Text);
        Assert.Equal("CONCEPT OFF-ROAD", vehicle.Text);
    }

    [Fact]
    public void ANonNumberLevelNameShowsAsItIsAndAnUndefinedGarageVehicleFallsBack()
    {
        Level();
        GameSettings.Instance.levelSettings.LevelName = "harbour";
        GameSettings.Instance.levelSettings.VehicleType = VehicleType.DeliveryTruck;
        Label vehicle = NameLabel<SetGarageVehicleName>(), level = NameLabel<SetLevelName>();
        LoadAndStart();
        Assert.Equal("harbour", level.Text);
        Assert.Equal("DELIVERY VAN", vehicle.Text);
    }

    // The view button in a level: outside from the back, then the cabin.
    readonly List<CameraType> toggled = new List<CameraType>();

    ToggleView Views()
    {
        Level();
        Add<CameraSettingsManager>();
        Add<CameraFreeMove>();
        ToggleView view = Add<Button>("ViewButton").gameObject.AddComponent<ToggleView>();
        view.views = new List<ToggleView.ViewType> { new ToggleView.ViewType(CameraType.Outside, RelativeCameraPosition.Back), new ToggleView.ViewType(CameraType.Cabin, RelativeCameraPosition.Free) };
        view.OnToggled += toggled.Add;
        LoadAndStart();
        return view;
    }

    static void Click(Component command)
    {
        command.GetComponent<Button>().onClick.Invoke();
    }

    static void AssertView(CameraType type, RelativeCameraPosition position)
    {
        Assert.Equal(type, CameraSettingsManager.Instance.CurrentCamType);
        Assert.Equal(position, CameraSettingsManager.Instance.CurrentCameraPosition);
    }

    [Fact]
    public void TheViewButtonCyclesKeepsAMovedCameraAndAPositionButtonPicksAView()
    {
        ToggleView view = Views();
        AssertView(CameraType.Outside, RelativeCameraPosition.Back);
        CameraFreeMove.Instance.Move(30, 0);
        Click(view);
        AssertView(CameraType.Outside, RelativeCameraPosition.Back);
        Click(view);
        Assert.Equal(CameraType.Cabin, CameraSettingsManager.Instance.CurrentCamType);
        CameraPositionCommand back = Add<Button>("BackButton").gameObject.AddComponent<CameraPositionCommand>();
        back.cameraPosition = RelativeCameraPosition.Back;
        Click(back);
        AssertView(CameraType.Outside, RelativeCameraPosition.Back);
        Assert.Equal(new[] { CameraType.Outside, CameraType.Cabin, CameraType.Outside }, toggled);
    }

    [Fact]
    public void TheViewButtonWrapsToTheFirstViewAndAlwaysAdvancesFromTheCabin()
    {
        ToggleView view = Views();
        Click(view);
        CameraFreeMove.Instance.Move(30, 0);
        Click(view);
        AssertView(CameraType.Outside, RelativeCameraPosition.Back);
        Assert.Equal(new[] { CameraType.Cabin, CameraType.Outside }, toggled);
    }
}
