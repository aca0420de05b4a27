using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.Waypoints;
using UnityEngine;
using Xunit;

public class LevelTests : Scene
{
    static void Park(Component zone, Car car, float seconds)
    {
        Enter(zone, car);
        Seconds(seconds);
        Exit(zone, car);
    }

    [Fact]
    public void TheFinishEndsTheLevelOnlyOnceEachCheckpointWasParkedInInTurn()
    {
        Car car = Level();
        Checkpoint first = AddCheckpoint<Checkpoint>(0, new Vector3(10, 0, 0));
        Checkpoint second = AddCheckpoint<Checkpoint>(1, new Vector3(20, 0, 0));
        GameFinishMonitor finish = Add<GameFinishMonitor>();
        LoadAndStart();
        Park(second, car, 1.2f);
        Park(first, car, 0.5f);
        Park(finish, car, 0.1f);
        Assert.False(first.IsVisited || second.IsVisited);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
        Park(first, car, 1.2f);
        Park(second, car, 1.2f);
        Enter(finish, car);
        Seconds(0.1f);
        Assert.True(first.IsVisited && second.IsVisited);
        Assert.Equal(LevelEndStatus.WIN, GameManager.Instance.GameResult);
    }
}
