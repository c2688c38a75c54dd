using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared engine with the example's scenes, unpaid store, no Facebook
/// account and ads that finish; helpers play as a user would.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Clear();
        AppStore.AnswerPaid(false);
        Facebook.SignIn(-1);
        Advertisement.answer = ShowResult.Finished;
        RoadManager.running = false;
        RoadManager.tutorialModeHelpScreen = false;
        Common.stateMusicBG = Common.StateMusic.None;
        Scenes.Register();
    }

    protected static string Tap(string name) { return Scenes.Tap(name); }
    protected static void Wait(float seconds) { Scenes.Wait(seconds); }
    protected static bool Printed(string line) { return Engine.log.Contains(line); }
    protected static bool Played(string clip) { return Printed("sound: " + clip); }
    protected static bool Active(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string label) { return GameObject.Find(label).GetComponent<UILabel>().text; }
    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    protected static RoadManager Road { get { return RoadManager.instance; } }

    protected static void MainMenu()
    {
        Engine.LoadScene("MainMenu");
        Wait(3);
    }

    /// <summary>The Game scene past its start-up, on the start menu.</summary>
    protected static void Game(bool firstStart = false)
    {
        RoadManager.tutorialModeFirstStart = firstStart;
        Engine.LoadScene("Game");
        Wait(1);
    }

    protected static void Steer(bool left, float seconds)
    {
        Scenes.Hold(left);
        Wait(seconds);
        Scenes.Release();
    }

    /// <summary>From the start menu, a run that picks up a score item and a special one, then
    /// crashes past 28 units (into the continue menu while continues are left).</summary>
    protected static void RunToCrashPast28()
    {
        Assert.Equal("tapped Start", Tap("Start"));
        Steer(true, 0.2f);
        Wait(7);
        Steer(false, 0.3f);
        Wait(6);
    }

    /// <summary>From the start menu, a run that crashes into the first obstacle (before 28 units).</summary>
    protected static void RunToEarlyCrash()
    {
        Tap("Start");
        Wait(5);
    }

    /// <summary>An obstacle placed on the running snake, as placeContent places one.</summary>
    protected static void CrashHere()
    {
        Spawn("ObstaclesSquare", Road.obstacleSquarePrefab, Road.player.position).GetComponent<MovingObstacle>().setType(ObstacleType.Square);
        Wait(1.1f);
    }

    protected static Transform Spawn(string pool, GameObject prefab, Vector3 at)
    {
        return PoolManager.Pools[pool].Spawn(prefab.transform, at, Quaternion.identity);
    }
}
