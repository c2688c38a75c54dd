/*
 * Tests the calls the game's scripts offer to other code: notification windows, overlay
 * transitions, analytics events, the game service, rewarded ads, the alert dialog, the audio
 * analyzer, the background and score effects. Most tests begin with Game(), which leaves the Game
 * scene on its start menu. They then drive it with Tap and Wait and check the result through
 * Active, Printed or Engine.log. The analytics test runs no scene, so it expects the log to hold
 * only the lines its own calls produce.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Notifications, transitions and the calls the scripts offer to other code.</summary>
public class OfferedTests : Play
{
    /// <summary>
    /// Keeps the last answer RewardAd gives its handler, "success" on a reward and otherwise the
    /// failure message, so a test can tell which path ran.
    /// </summary>
    class AdAnswers : RewardAdHandler
    {
        public string answer;
        public void rewardAdSuccess() { answer = "success"; }
        public void rewardAdFailure(string message) { answer = message; }
    }

    [Fact]
    public void NotificationsShowTheirButtonsAndCallBackOnce()
    {
        Game();
        NotificationUI n = NotificationUI.instance;
        int calls = 0;
        // The OK tap and the direct OkAction call both answer this one notification, yet the
        // counter must end at 1, so the callback runs once.
        n.AddNotification("Saved", () => calls++);
        Tap("OK");
        n.OkAction();
        Assert.Equal(1, calls);
        // Gives the window 0.3 s to close before the next notification is added.
        Wait(0.3f);
        n.AddNotificationWithOptions("Sure?", () => calls++);
        Assert.True(Active("Yes") && Active("No") && !Active("OK"));
        // Tapping No closes the window without calling back; the final count of 1 confirms it.
        Tap("No");
        Wait(0.3f);
        Assert.False(Active("NotificationWindow"));
        n.AddNotificationWithoutButton("Wait");
        Assert.False(Active("Yes") || Active("No") || Active("OK"));
        // This plain notification has no callback, so the Yes and OK taps after it leave the count
        // at 1.
        n.AddNotification("Plain");
        Tap("Yes");
        Tap("OK");
        Assert.Equal(1, calls);

        // The reward window is up after 1.1 s and survives CloseNotification; only its Claim
        // button removes it.
        n.Reward();
        Wait(1.1f);
        Assert.True(Active("Reward"));
        n.CloseNotification();
        Wait(0.3f);
        Assert.True(Active("Reward"));
        Tap("Claim");
        Assert.False(Active("Reward"));
    }

    [Fact]
    public void TransitionsFadeTheOverlayAndCallBackOnce()
    {
        Game();
        Wait(3);
        int calls = 0;
        UIPanel overlay = GameObject.FindWithTag("Overlay").GetComponent<UIPanel>();
        // With speed 5, TransitionIn starts the overlay at alpha 0 and reaches 1 within a second;
        // TransitionOut brings it back to 0, and each calls back once.
        TransitionScene.instance.TransitionIn(() => calls++, 5);
        Assert.Equal(0, overlay.alpha);
        Wait(1);
        Assert.Equal(1, overlay.alpha);
        TransitionScene.instance.TransitionOut(() => calls++, 5);
        Wait(1);
        Assert.Equal(0, overlay.alpha);
        Assert.Equal(2, calls);
        // Each callback starts the next transition and only the innermost one counts, so three
        // seconds later the count rises by exactly one, from 2 to 3.
        TransitionScene.instance.TransitionIn(() => TransitionScene.instance.TransitionOut(() => TransitionScene.instance.TransitionIn(() => calls++, 5), 5), 5);
        Wait(3);
        Assert.Equal(3, calls);
        // With the overlay inactive, TransitionIn calls back at once, with no wait, taking the
        // count to 4.
        overlay.gameObject.SetActive(false);
        TransitionScene.instance.TransitionIn(() => calls++, 5);
        Assert.Equal(4, calls);
    }

    [Fact]
    public void EventsReachTheAnalyticsWithTheirParameters()
    {
        EventManager.levelComplete(3, 2, 100);
        EventManager.helpScreen();
        EventManager.openURL("u");
        // levelComplete logs a second line of its own after its analytics line, and helpScreen's
        // analytics line appears twice in a row.
        Assert.Equal(new[] { "analytics: complete {level=3,attempts=2,score=100}", "LEVEL COMPLETE: 3, attempts: 2, score: 100",
                             "analytics: helpScreen {}", "analytics: helpScreen {}", "analytics: openURL {url=u}", "XXXX - eventmanager logging: openURL: u" },
                     Engine.log);
    }

    [Fact]
    public void GameServiceSignsInPostsAndShowsThroughPlayGames()
    {
        Game();
        Assert.True(Social.localUser.authenticated);
        // Two posts go to the same board, and the board shown afterwards reports the higher score,
        // 10, not the later 5.
        GameService.instance.postScore(LeaderBoard.getID(), 10);
        GameService.instance.postScore(LeaderBoard.getID(), 5);
        GameService.instance.unlockAchievement("firstRun");
        GameService.instance.showLeaderboards();
        GameService.instance.showAchievements();
        Assert.True(Printed("leaderboard: YOUR_LEADERBOARD_ID best 10"));
        Assert.True(Printed("achievements: firstRun"));
    }

    [Fact]
    public void RewardAdAnswersItsHandler()
    {
        Game();
        AdAnswers handler = new AdAnswers();
        RewardAd.instance.setCallback(handler);
        // With ads answering Finished, ShowRewardedAd returns true, tells the handler "success"
        // and shows the instance's zone.
        Assert.True(RewardAd.instance.ShowRewardedAd());
        Assert.Equal("success", handler.answer);
        Assert.True(Printed("ad: " + RewardAd.instance.zone));
        // A skipped ad hands its message to the handler in place of a success.
        Advertisement.answer = ShowResult.Skipped;
        RewardAd.instance.ShowRewardedAd();
        Assert.Equal("The ad was skipped before reaching the end.", handler.answer);
        // After ShowAd and reInit an ad is ready, and the default zone has been shown.
        RewardAd.instance.ShowAd();
        RewardAd.instance.reInit();
        Assert.True(RewardAd.instance.adReady());
        Assert.True(Printed("ad: default"));
    }

    [Fact]
    public void AlertDialogSetsItsMessageUnlessDefaultAndLinkOpensTheStore()
    {
        Game();
        AlertDialog dialog = new GameObject("Dialog").AddComponent<AlertDialog>();
        dialog.message = dialog.gameObject.AddComponent<UnityEngine.UI.Text>();
        dialog.message.text = "scene text";
        // A dialog without useDefaulText clears its scene text once it starts; setMessage sets the
        // text only while useDefaulText is off.
        Wait(0.1f);
        Assert.Equal("", dialog.message.text);
        dialog.setMessage("Rate us");
        Assert.Equal("Rate us", dialog.message.text);
        dialog.useDefaulText = true;
        dialog.setMessage("Other");
        Assert.Equal("Rate us", dialog.message.text);
        dialog.close();
        Assert.False(dialog.gameObject.activeSelf);
        // The link's click is checked at the end by the printed Android store link.
        dialog.gameObject.AddComponent<LinkToGame>().click();
        AlertDialog rating = new GameObject("Rating").AddComponent<AlertDialog>();
        rating.message = rating.gameObject.AddComponent<UnityEngine.UI.Text>();
        rating.message.text = "Enjoying the game?";
        // Set before the dialog starts, useDefaulText keeps the text the scene gave it.
        rating.useDefaulText = true;
        Wait(0.1f);
        Assert.Equal("Enjoying the game?", rating.message.text);
        Assert.True(Printed("open url: " + LinkToGame.androidLink));
    }

    [Fact]
    public void AudioAnalyzerDrawsTheSpectrumWithAToneAtItsBin()
    {
        // One second of a 1000 Hz sine sampled at 44100 Hz, so one strong spectrum bin stands out.
        AudioClip tone = AudioClip.Create("tone", 44100, 1, 44100, false);
        tone.SetData(Enumerable.Range(0, 44100).Select(i => Mathf.Sin(2 * Mathf.PI * 1000 * i / 44100f)).ToArray(), 0);
        GameObject go = new GameObject("Analyzer");
        go.AddComponent<AudioSource>().clip = tone;
        go.AddComponent<AudioAnalyzer>();
        Wait(0.1f);
        Assert.True(Played("tone"));
        var red = Debug.lines.Where(l => l.color.Equals(Color.red)).ToList();
        // The red lines number 1022, and the tallest of them must sit on the tone's bin.
        Assert.Equal(1022, red.Count);
        // Each red line ends at (i, spectrum[i + 1] + 10); 1000 Hz over 2048 samples at 44100 Hz is bin 46.
        Assert.Equal(46, red.OrderByDescending(l => l.end.y).First().end.x + 1);
    }

    [Fact]
    public void BackgroundTypesAndGameLogic()
    {
        Game();
        ScrollingBG background = Find<ScrollingBG>();
        // With the Round type, the first switchBG shows both layers and the second hides them
        // again.
        background.backgroundType = ScrollingBG.BackgroundType.Round;
        background.SendMessage("switchBG");
        Assert.True(Active("BackLayer") && Active("FrontLayer"));
        background.SendMessage("switchBG");
        Assert.False(Active("BackLayer") || Active("FrontLayer"));
        // A collision on a bare GameLogic prints "game over".
        new GameObject("Logic").AddComponent<GameLogic>().collision();
        Assert.True(Printed("game over"));
    }

    [Fact]
    public void ScoreEffectsComeFromTheirColorsPoolAndButtonsSound()
    {
        Game();
        Effects.instance.playScoreEffect(Vector3.zero, ScoreColorPointType.Special);
        Effects.instance.playScoreEffect(Vector3.zero, ScoreColorPointType.Blue);
        // A Special point takes the ScoreEffectSpecial pool and a Blue one the plain ScoreEffect
        // pool; both are gone within 1.5 s.
        Assert.Equal(new[] { "ScoreEffectSpecial", "ScoreEffect" }, Object.FindObjectsOfType<ScoreEffect>().Select(e => e.namePool));
        Wait(1.5f);
        Assert.Empty(Object.FindObjectsOfType<ScoreEffect>());
        InGameUI.instance.smallButtonSound();
        InGameUI.instance.playButtonSound();
        InGameUI.instance.PreBack();
        NotificationUI.instance.SoundButton();
        // Only the last four sound lines are compared, so sounds logged while the scene starts up
        // don't matter.
        Assert.Equal(new[] { "sound: menu_smallButton", "sound: click", "sound: menu_backButton", "sound: click" },
                     Engine.log.Where(l => l.StartsWith("sound: ")).Skip(Engine.log.Count(l => l.StartsWith("sound: ")) - 4));
    }
}
