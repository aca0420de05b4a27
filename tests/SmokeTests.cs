using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Waypoints;
using UnityEngine;
using Xunit;

public class SmokeTests : Scene
{
    [Fact]
    public void ParkingInEachCheckpointThenTheFinishWins()
    {
        Car car = Level();
        Checkpoint first = AddCheckpoint<Checkpoint>(0, new Vector3(10, 0, 0));
        Checkpoint second = AddCheckpoint<Checkpoint>(1, new Vector3(20, 0, 0));
        GameFinishMonitor finish = Add<GameFinishMonitor>();
        LoadAndStart();
        Enter(first, car); Seconds(1.2f); Exit(first, car);
        Enter(second, car); Seconds(1.2f); Exit(second, car);
        Enter(finish, car); Seconds(0.1f);
        Assert.True(first.IsVisited && second.IsVisited);
        Assert.Equal(GameState.Finished, GameManager.Instance.GameState);
    }
}
