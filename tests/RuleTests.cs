/*
 * Tests the rules the game's own classes keep outside the menus: score rounding, the score that
 * turns into hearts, continue costs, high scores, level content bounds, rating frequency, pooled
 * obstacle reuse, input offsets and audio settings. Most tests act directly on GameData.instance
 * or on static classes. They reset what they read before checking it, with ResetScore or
 * resetContinue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's own classes hold.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ScoreTellsWhenItsShownIntChanges()
    {
        GameData data = GameData.instance;
        data.ResetScore();
        // 0.4 alone leaves the shown score at 0, so the call returns false; adding 0.7 makes 1.1,
        // the shown int becomes 1, and it returns true.
        Assert.False(data.IncreaseScore(0.4f));
        Assert.True(data.IncreaseScore(0.7f));
        Assert.Equal(1, data.GetScore());
    }

    [Fact]
    public void ScoreProgressTurnsIntoHeartsAndCarriesTheRest()
    {
        GameData data = GameData.instance;
        data.ResetScore();
        // 650 points turn into 2 hearts and report 50 toward the next; 200 points turn into none
        // and report 250.
        data.IncreaseScore(650);
        Assert.Equal(2, data.CalculateScore());
        Assert.Equal(50, data.GetCurrentScoreToLife());
        data.ResetScore();
        data.IncreaseScore(200);
        Assert.Equal(0, data.CalculateScore());
        Assert.Equal(250, data.GetCurrentScoreToLife());
    }

    [Fact]
    public void EachContinueInARunCostsOneHeartMore()
    {
        GameData data = GameData.instance;
        data.resetContinue();
        PlayerData.currentHearts = 3;
        // The first continue costs 1 heart (3 to 2), the second costs 2 (2 to 0).
        data.UseHeart(data.GetNoOfContinue());
        Assert.Equal(2, PlayerData.currentHearts);
        Assert.True(data.isAvailableHearts());
        data.UseHeart(data.GetNoOfContinue());
        Assert.Equal(0, PlayerData.currentHearts);
        // Two hearts don't cover a third continue, which costs 3; after resetContinue the next
        // continue costs 1 again.
        data.IncreaseHearts(2);
        Assert.False(data.isAvailableHearts());
        data.resetContinue();
        Assert.True(data.isAvailableHearts());
    }

    [Fact]
    public void HighScoreIsKeptAndPostedOnlyWhenBeaten()
    {
        Game();
        GameData data = GameData.instance;
        data.ResetScore();
        data.IncreaseScore(50);
        // 50 is saved and posted; 30 doesn't beat it, so the high score stays 50 and the post line
        // appears once.
        data.SaveHighScore();
        data.ResetScore();
        data.IncreaseScore(30);
        data.SaveHighScore();
        Assert.Equal(50, PlayerData.highscoreAllTime);
        Assert.Single(Engine.log, "XXXX - post Score successful: True");
    }

    [Fact]
    public void EveryDifficultyAndTheBonusSetStayWithinTheRoad()
    {
        Segments.initContent();
        // Every piece of every level up to the bonus level keeps its positions in 0..14 and its
        // offsets in -2..2.
        for (int level = 0; level <= Segments.bonusLevel; level++)
            for (int i = 0; i < Segments.contentCount[level]; i++)
            {
                Content piece = Segments.randomContent(level, i);
                Assert.All(piece.obstacles.Select(o => (o.pos, o.offset)).Concat(piece.scorePoints.Select(p => (p.pos, p.offset))), place =>
                {
                    Assert.InRange(place.pos, 0, 14);
                    Assert.InRange(place.offset, -2, 2);
                });
            }
        // Level 28's first piece holds more obstacles than level 0's.
        Assert.True(Segments.randomContent(28, 0).obstacles.Length > Segments.randomContent(0, 0).obstacles.Length);
        Assert.Equal(10, Segments.contentCount[Segments.bonusLevel]);
        // The bonus set has 10 pieces, each starting with a Text obstacle, and only the last one,
        // index 9, holds a Heart point.
        for (int i = 0; i < 10; i++)
        {
            Content bonus = Segments.randomContent(Segments.bonusLevel, i);
            Assert.Equal(ObstacleType.Text, bonus.obstacles[0].obstacleType);
            Assert.Equal(i == 9, bonus.scorePoints.Any(p => p.color == ScoreColorPointType.Heart));
        }
        Assert.NotNull(Segments.randomContentTest());
    }

    [Fact]
    public void RatingIsAskedOnEveryFifthGameOver()
    {
        // Over ten game overs in a row, rating is asked on the 5th and the 10th only.
        bool[] shown = Enumerable.Range(1, 10).Select(i => { RatingDecider.gameOver(); return RatingDecider.shouldShow(); }).ToArray();
        Assert.Equal(new[] { false, false, false, false, true, false, false, false, false, true }, shown);
    }

    [Fact]
    public void APooledObstacleStartsCleanWhenReused()
    {
        Game();
        Vector3 at = new Vector3(50, 50, 0);
        // Moved and rotated, the bar leaves (50, 50, 0). Despawned and spawned again, the same
        // transform comes back, and init must keep it at the spawn point without motion.
        Transform obstacle = Spawn("ObstaclesBar", Road.obstacleBarPrefab, at);
        MovingObstacle moving = obstacle.GetComponent<MovingObstacle>();
        moving.move(0.5f);
        moving.rotate();
        moving.init();
        Wait(0.5f);
        Assert.NotEqual(at, obstacle.position);
        PathologicalGames.PoolManager.Pools["ObstaclesBar"].Despawn(obstacle);
        Assert.Same(obstacle, Spawn("ObstaclesBar", Road.obstacleBarPrefab, at));
        // The angles are zeroed by hand before init and must still be zero later, so no rotation
        // carries over from the bar's last use.
        obstacle.localEulerAngles = Vector3.zero;
        moving.init();
        Wait(0.5f);
        Assert.Equal(at, obstacle.position);
        Assert.Equal(Vector3.zero, obstacle.localEulerAngles);
    }

    [Fact]
    public void InputMovesTheOffsetWithinTheRoadOnlyWhileEnabled()
    {
        InputHandler input = new GameObject("Input").AddComponent<InputHandler>();
        Engine.Step(0.5f);
        Scenes.Hold(true);
        float val;
        // Holding left reads -2 as the returned value plus the out value, and holding right reads
        // 1. With touch disabled the reading stays at 1, and reset brings it back to 0.
        Assert.Equal(-2, input.handleInput(out val) + val);
        Scenes.Hold(false);
        Assert.Equal(1, input.handleInput(out val) + val);
        input.isEnableTouch = false;
        Assert.Equal(1, input.handleInput(out val) + val);
        input.reset();
        Assert.Equal(0, input.handleInput(out val) + val);
    }

    [Fact]
    public void AudioFollowsTheSoundAndMusicSettings()
    {
        Game();
        Audio audio = Audio.instance;
        // The log is cleared after start-up, so only these calls are compared.
        Engine.log.Clear();
        // With sound on, PlaySoundOpposite is silent and PlaySoundOnlyNotPlay plays rewind once
        // though called twice. After ToggleSound, PlaySound is silent while PlaySoundOpposite and
        // PlaySoundAnyway play.
        audio.PlaySoundOpposite(audio.click);
        audio.PlaySoundOnlyNotPlay(audio.rewind);
        audio.PlaySoundOnlyNotPlay(audio.rewind);
        audio.ToggleSound();
        audio.PlaySound(audio.score);
        audio.PlaySoundOpposite(audio.click);
        audio.PlaySoundAnyway(audio.crash);
        Common.stateMusicBG = Common.StateMusic.Gameover;
        // The theme for the Gameover music state plays within 0.6 s.
        audio.PlayTheme(0.5f);
        Wait(0.6f);
        Assert.Equal(new[] { "sound: rewind", "sound: click", "sound: crash", "sound: theme_Gameover" }, Engine.log);
    }
}
