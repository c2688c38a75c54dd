using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void OpeningPlaysThemeRunsIntroAndGivesInputBack()
    {
        PlayerData.currentHearts = 3;
        Engine.LoadScene("MainMenu");
        Wait(0.1f);
        // Input is blocked during the intro: off at 0.1 s and back by 3.1 s.
        Assert.False(NotificationUI.instance.isEnableUI);
        Wait(1);
        Assert.True(Played("theme_Menu"));
        Assert.Equal(3, PlayerData.currentHearts);
        Assert.True(Active("SideMenu"));
        // At 1.1 s the intro holds two particle objects and four Single_tail sprites; by 3.1 s the
        // particles are gone.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleAdjust>().Length + Object.FindObjectsOfType<ParticleAutoDestruct>().Length);
        Assert.Equal(4, Object.FindObjectsOfType<UISprite>().Count(s => s.name.StartsWith("Single_tail")));
        Wait(2);
        Assert.True(NotificationUI.instance.isEnableUI);
        Assert.Empty(Object.FindObjectsOfType<ParticleAutoDestruct>());
        Assert.Empty(Object.FindObjectsOfType<ParticleAdjust>());
        Vector3 single = GameObject.Find("Single").transform.localPosition;
        Wait(1);
        // A second later Single floats, so its local position has moved.
        Assert.True(Find<Floating>().isFloat);
        Assert.NotEqual(single, GameObject.Find("Single").transform.localPosition);
    }

    [Fact]
    public void PlayLoadsTheGameOnlyOnceInputIsBack()
    {
        Engine.LoadScene("MainMenu");
        Wait(1);
        Assert.Equal("refused: input is blocked", Tap("Single"));
        Wait(2);
        Assert.Equal("tapped Single", Tap("Single"));
        Assert.True(Played("menu_start"));
        Wait(0.1f);
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void FriendsShowsComingSoonUntilOk()
    {
        MainMenu();
        Tap("Friends");
        Assert.Equal("Friends mode will be available soon!", Text("NotificationText"));
        Assert.Equal("tapped OK", Tap("OK"));
        Wait(0.5f);
        Assert.False(Active("NotificationWindow"));
    }

    [Fact]
    public void SettingsSlideInToggleSaveAndShowTheirCrossesOnReload()
    {
        MainMenu();
        Tap("Settings");
        Wait(1.2f);
        Assert.Equal(ScreenResolution.instance.screenWidth, GameObject.Find("UICamera").transform.localPosition.x, 2);
        Tap("Sound");
        Tap("Music");
        Tap("Vibrate");
        // With sound, music and vibration toggled off, clearing the log before SettingsHome shows
        // that a vibration prints nothing.
        Engine.log.Clear();
        Tap("SettingsHome");
        Audio.instance.Vibrate();
        Assert.Empty(Engine.log);
        Wait(1.2f);
        Assert.Equal(0, GameObject.Find("UICamera").transform.localPosition.x, 2);

        // The second load keeps the choices: the theme stays silent, each Cross animation plays,
        // and turning Music on starts the theme.
        MainMenu();
        Assert.False(Played("theme_Menu"));
        Tap("Settings");
        Wait(0.1f);
        Assert.All(Object.FindObjectsOfType<Animation>().Where(a => a.name == "Cross"), cross => Assert.True(cross.isPlaying));
        Wait(0.5f);
        Tap("Music");
        Assert.True(Played("theme_Menu"));
    }

    [Fact]
    public void HelpOpensTheTutorialWhichReturnsToTheMenu()
    {
        MainMenu();
        Tap("Help");
        Wait(1);
        Assert.Equal("Game", Engine.scene);
        Assert.True(Active("Tutorial"));
        Tap("TutorialOK");
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void LeaderboardShowsTheBestScorePosted()
    {
        MainMenu();
        GameService.instance.postScore(LeaderBoard.getID(), 42);
        Tap("Leaderboard");
        // The 42 posted before is reported as the best within 0.6 s.
        Assert.True(Printed("analytics: showLeaderboards {}"));
        Wait(0.6f);
        Assert.True(Printed("leaderboard: YOUR_LEADERBOARD_ID best 42"));
    }
}
