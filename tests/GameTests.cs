using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Vectrosity;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void FirstStartShowsTheTutorialThenTheStartMenu()
    {
        Game(firstStart: true);
        Assert.True(Active("Tutorial"));
        Assert.False(Active("StartMenu"));
        Tap("TutorialOK");
        Wait(0.5f);
        Assert.Equal("tapped Start", Tap("Start"));
        Assert.False(RoadManager.tutorialModeFirstStart);
    }

    [Fact]
    public void LaterStartsEnableStartOnlyAfterTheRoadsStartUp()
    {
        // With the flag off there is no tutorial, yet Start is still refused at 0.15 s and is
        // enabled, labelled Start, by 0.25 s.
        RoadManager.tutorialModeFirstStart = false;
        Engine.LoadScene("Game");
        Wait(0.15f);
        Assert.Equal("refused: Start is disabled", Tap("Start"));
        Wait(0.1f);
        Assert.Equal("Start", Text("StartLabel"));
        Assert.Equal("tapped Start", Tap("Start"));
    }

    [Fact]
    public void RunMovesFollowsPlacesScoresScrollsAndReversesOnD()
    {
        Game();
        Material layer = GameObject.Find("BackLayer").GetComponent<Renderer>().sharedMaterial;
        Tap("Start");
        Vector3 start = Road.player.position;
        Wait(1);
        Assert.True(RoadManager.running);
        // One simulated second covers 3.5 to 4.1 units, a speed near 4 per second, with the camera
        // one unit above the snake in y.
        Assert.InRange(Vector3.Distance(start, Road.player.position), 3.5f, 4.1f);
        Assert.Equal(Road.player.position.y + 1, Camera.main.transform.position.y, 2);
        Assert.NotEmpty(Object.FindObjectsOfType<MovingObstacle>());
        Assert.Equal("2", Text("Score"));
        // A moved texture offset means the back layer scrolls; the private road line, read by
        // reflection, must hold no repeated point.
        Assert.NotEqual(0, layer.GetTextureOffset("_MainTex").y);
        List<Vector3> drawn = ((VectorLine)typeof(RoadManager).GetField("road", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Road)).points3;
        Assert.Equal(drawn.Count, drawn.Distinct().Count());
        float y = Road.player.position.y;
        // D reverses the run: half a second later the snake is lower in y.
        Engine.PressKey(KeyCode.D);
        Wait(0.5f);
        Assert.True(Road.player.position.y < y);
    }

    [Fact]
    public void HoldingASideMovesTheSnakeThereAndReleaseKeepsIt()
    {
        Game();
        Tap("Start");
        Wait(0.5f);
        float straight = Road.player.position.x;
        // Holding one side for 0.5 s moves x more than 1.5 units down; over the next 0.1 s without
        // input x holds to one decimal.
        Steer(true, 0.5f);
        Assert.True(Road.player.position.x < straight - 1.5f);
        float left = Road.player.position.x;
        Wait(0.1f);
        Assert.Equal(left, Road.player.position.x, 1);
    }

    [Fact]
    public void ScoreItemsScoreWithEffectsAndFade()
    {
        Game();
        Tap("Start");
        // After a 0.2 s steer, 4.9 s of running reach a +5 item; the nearest item is deactivated
        // within 1.1 s, and a special +15 item follows.
        Steer(true, 0.2f);
        Wait(4.9f);
        Assert.True(Played("score"));
        Assert.Equal("+5", Text("ScorePlus1"));
        Assert.NotEmpty(Object.FindObjectsOfType<ScoreEffect>());
        MusicScale picked = Object.FindObjectsOfType<MusicScale>().OrderBy(m => Vector3.Distance(m.transform.position, Road.player.position)).First();
        Wait(1.1f);
        Assert.False(picked.gameObject.activeSelf);
        Wait(1);
        Assert.True(Played("scoreSpecial"));
        Assert.Equal("+15", Text("ScorePlus1"));
    }

    [Fact]
    public void HeartsAddAContinueAndLevelMarkersRaiseTheLevelOnce()
    {
        Game();
        Tap("Start");
        Wait(0.5f);
        // A heart spawned on the snake is taken within 0.05 s, setting Continues to 3 and showing
        // HeartBurst.
        Spawn("HeartItems", Road.heartItemPrefab, Road.player.position);
        Wait(0.05f);
        Assert.True(Played("heartItem"));
        Assert.Equal("3", Text("Continues"));
        Assert.True(Active("HeartBurst"));

        // Two text markers hit together raise the level only to 2.
        Transform marker = Spawn("Obstacles", Road.obstaclePrefab, Road.player.position);
        marker.GetComponent<MovingObstacle>().setType(ObstacleType.Text);
        Spawn("Obstacles", Road.obstaclePrefab, Road.player.position).GetComponent<MovingObstacle>().setType(ObstacleType.Text);
        Wait(0.05f);
        Assert.Equal(2, Road.level);
        // The overlay first shows a road light and, one second later, the level's road texture at
        // full alpha.
        Assert.Same(Road.roadTexture[1], Road.lineMaterial.GetTexture("_MainTex"));
        Assert.Contains(Road.lineMaterialOverlay.GetTexture("_MainTex"), Road.road_lights);
        Assert.True(RoadManager.running);
        Wait(1);
        Assert.Same(Road.roadTexture[1], Road.lineMaterialOverlay.GetTexture("_MainTex"));
        Assert.Equal(1, Road.lineMaterialOverlay.GetColor("_Color").a);
    }

    [Fact]
    public void AHeartLeftOnTheRoadGoesBackToItsPoolAtAReplay()
    {
        Game();
        Transform heart = Spawn("HeartItems", Road.heartItemPrefab, new Vector3(50, 50, 0));
        // Registers a heart at (50, 50, 0) in the private placed-items list, so reset must
        // deactivate it without logging an error.
        FieldInfo placed = typeof(RoadManager).GetField("scorePointsPlaced", BindingFlags.NonPublic | BindingFlags.Instance);
        ((List<Transform[]>)placed.GetValue(Road)).Add(new[] { heart });
        Road.reset();
        Assert.False(heart.gameObject.activeSelf);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("error:"));
    }

    [Fact]
    public void CrashBreaksTheSnakeAndAnEarlyOneEndsTheGame()
    {
        Game();
        RunToEarlyCrash();
        Assert.True(Played("crash"));
        Assert.Contains(Engine.log, l => l == "sound: crash2" || l == "sound: crash3" || l == "sound: crash4" || l == "sound: crash5");
        Assert.True(Printed("vibrate"));
        Assert.True(Active("GameOver"));
        Assert.False(Active("ContinueMenu"));
    }

    [Fact]
    public void ContinueUsesHeartsRewindsAndResumes()
    {
        TutorialManager.isFirstTimeContinue = false;
        PlayerData.currentHearts = 3;
        Game();
        RunToCrashPast28();
        Assert.True(Active("ContinueMenu"));
        // The countdown liquid is part way down, between 1% and 95% full.
        Assert.InRange(Find<PauseMenuUI>().liquid.fillAmount, 0.01f, 0.95f);
        Tap("Continue");
        // Continuing spends one of three hearts; 1.5 s later Start reads Again, and
        // Scenes.Slide(1) moves the snake more than 2 units back in y.
        Assert.Equal(2, PlayerData.currentHearts);
        Assert.Equal("1", Text("Continues"));
        Wait(1.5f);
        Assert.Equal("Again", Text("StartLabel"));
        float before = Road.player.position.y;
        Scenes.Slide(1);
        Wait(0.1f);
        Assert.True(Road.player.position.y < before - 2);
        Tap("Start");
        Assert.True(RoadManager.running);
    }

    [Fact]
    public void ContinueWithoutHeartsOpensTheStoreWhoseHomeReturns()
    {
        TutorialManager.isFirstTimeContinue = false;
        Game();
        RunToCrashPast28();
        // Emptying the hearts after the crash makes Continue open the store, and StoreHome returns
        // to the continue menu.
        PlayerData.currentHearts = 0;
        Tap("Continue");
        Wait(0.6f);
        Assert.True(Active("StorePanel"));
        Tap("StoreHome");
        Wait(0.6f);
        Assert.True(Active("ContinueMenu"));
        Assert.False(Active("StorePanel"));
    }

    [Fact]
    public void ContinueMenuGivesUpByCountdownOrGiveupAndTutorsTheFirstTime()
    {
        TutorialManager.isFirstTimeContinue = false;
        Game();
        RunToCrashPast28();
        Wait(5);
        Assert.True(Active("GameOver"));

        TutorialManager.isFirstTimeContinue = true;
        PlayerData.currentHearts = 3;
        Game();
        RunToCrashPast28();
        // A first continue shows its tutorial first, and the menu follows within 6 s.
        Assert.True(Active("ContinueTutorial"));
        Wait(6);
        Assert.True(Active("ContinueMenu"));
        Tap("Giveup");
        Assert.True(Active("GameOver"));
    }

    [Fact]
    public void BackgroundStopsForegroundPausesAndResumeOrHomeFollow()
    {
        Game();
        Tap("Start");
        Wait(1);
        Engine.Pause(true);
        Assert.False(RoadManager.running);
        Engine.Pause(false);
        Assert.True(Active("PauseScreen"));
        Tap("Resume");
        Assert.True(RoadManager.running);
        Wait(0.6f);
        Assert.False(Active("PauseScreen"));
        Tap("Pause");
        Assert.True(Active("PauseScreen"));
        Assert.False(RoadManager.running);
        Tap("PauseHome");
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void GameOverShowsScoresSavesANewBestAndFliesEarnedHearts()
    {
        PlayerData.currentHearts = 3;
        Game();
        InGameUI.instance.GameoverMenu.lives.transform.localPosition = new Vector3(2000, 600, 0);
        Tap("Start");
        // 600 points set a new best, shown as both the game-over score and Best; this first game
        // over also shows the default ad.
        GameData.instance.IncreaseScore(600);
        Wait(5);
        Assert.True(Active("HighscoreText"));
        Assert.Equal(Text("GameOverScore"), Text("Best"));
        Assert.True(Printed("leaderboard: no scores") || Printed("XXXX - post Score successful: True"));
        Assert.True(Printed("ad: default"));
        // Nine seconds later two earned hearts have arrived, taking 3 to 5.
        Wait(9);
        Assert.Equal(5, PlayerData.currentHearts);
        Assert.Equal("5", Text("Lives"));
        Assert.True(Played("gameover_FullHeart"));

        Tap("Replay");
        Assert.True(RoadManager.running);
        // The log is cleared so that the replay's crash, with no new best, can be checked for the
        // absent ad line.
        Engine.log.Clear();
        Wait(1.5f);
        CrashHere();
        Assert.True(Active("GameOverText"));
        Assert.False(Active("HighscoreText"));
        Assert.False(Printed("ad: default"));
        Wait(4);
        Assert.Equal("tapped Menu", Tap("Menu"));
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void EveryFifthGameOverAsksForARating()
    {
        // Four earlier game overs make this crash the fifth, so the rating dialog replaces the ad.
        for (int i = 0; i < 4; i++) RatingDecider.gameOver();
        Game();
        RunToEarlyCrash();
        Assert.True(Active("RatingDialog"));
        Assert.False(Printed("ad: default"));
        Wait(4);
        Tap("Rate");
        Assert.True(Printed("open url: " + LinkToGame.androidLink));
        Tap("Close");
        Assert.False(Active("RatingDialog"));
    }

    [Fact]
    public void FlyingScoreAddsItsPointsOnArrivalOnce()
    {
        Game();
        // Seven flown points reach the score once, on arrival within 3 s, and the effect is
        // removed by then.
        InGameUI.instance.EffectScoreCollecting(Road.player.position, 7);
        Assert.NotNull(Find<FlyEffect>());
        Wait(3);
        Assert.Equal(7, GameData.instance.GetScore());
        Assert.Null(Find<FlyEffect>());
    }
}
