/*
 * Tests the store, from the main menu and in game, and the continue menu's ads and invites,
 * tapping buttons by name and reading labels through Text. OpenStore gives ten hearts, loads the
 * main menu and opens the store. Results depend on the defaults Play's constructor sets: an unpaid
 * store, no Facebook account and ads that finish. Single tests change these before tapping.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The store (main menu and in game) and the continue menu's ads and invites, through MMS_API.</summary>
public class StoreTests : Play
{
    static void OpenStore()
    {
        PlayerData.currentHearts = 10;
        MainMenu();
        Tap("Store");
        Wait(0.6f);
    }

    [Fact]
    public void StoreOpensWithHeartsAndAnimatedButtons()
    {
        OpenStore();
        Assert.Equal("10", Text("StoreHearts"));
        // Invite's scale starts at 0 and reaches 1, to two decimals, after 1.6 more seconds.
        Assert.Equal(0, GameObject.Find("Invite").transform.localScale.x, 2);
        Wait(1.6f);
        Assert.Equal(1, GameObject.Find("Invite").transform.localScale.x, 2);
    }

    [Fact]
    public void AFinishedVideoGivesTwoHeartsAndAFailedOneItsMessage()
    {
        OpenStore();
        // A finished video adds 2 hearts (10 to 12); a skipped one shows its message and adds
        // none.
        Tap("Watch");
        Assert.True(Printed("ad: rewardedVideoZone"));
        Assert.Equal("12", Text("StoreHearts"));
        Advertisement.answer = ShowResult.Skipped;
        Tap("Watch");
        Assert.Equal("The ad was skipped before reaching the end.", Text("NotificationText"));
        Assert.Equal(12, PlayerData.currentHearts);
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        OpenStore();
        // Unpaid, the 100-heart pack shows the failure notice, and NoAds grants nothing and keeps
        // its Unlock label.
        Tap("Hearts100");
        Assert.Equal("The purchase was not completed.", Text("NotificationText"));
        Tap("OK");
        Wait(0.5f);
        Tap("NoAds");
        Assert.Equal(10, PlayerData.currentHearts);
        Assert.False(GameData.instance.hasUserPurchasedAds());
        Assert.Equal("Unlock", Text("NoAdsText"));
    }

    [Fact]
    public void PaidPurchasesGrantHeartsAndASavedNoAds()
    {
        AppStore.AnswerPaid(true);
        OpenStore();
        // Paid, 25 hearts take 10 to 35, and NoAds turns to Purchased and refuses a second tap.
        Tap("Hearts25");
        Assert.Equal("35", Text("StoreHearts"));
        Tap("NoAds");
        Assert.Equal("Purchased", Text("NoAdsText"));
        Assert.Equal("refused: NoAds is disabled", Tap("NoAds"));
        Assert.True(GameData.instance.hasUserPurchasedAds());

        // With no hearts and ads bought, the in-game store still shows Purchased, and giving up
        // reaches game over without showing the default ad.
        PlayerData.currentHearts = 0;
        Game();
        RunToCrashPast28();
        Tap("Continue");
        Wait(0.1f);
        Assert.Equal("Purchased", Text("NoAdsText"));
        Tap("StoreHome");
        Wait(0.6f);
        Tap("Giveup");
        Assert.True(Active("GameOver"));
        Assert.False(Printed("ad: default"));
    }

    [Fact]
    public void InvitesNeedASignedInAccountAndThenGrantItsFriends()
    {
        OpenStore();
        // Without an account, the invite only asks to sign in. Signed in with 4 friends, it adds 4
        // hearts (10 to 14) and thanks with the count.
        Tap("Invite");
        Assert.True(Printed("analytics: fbInvite {}"));
        Assert.Equal("Sign in to Facebook to invite friends.", Text("NotificationText"));
        Tap("OK");
        Wait(0.5f);
        Facebook.SignIn(4);
        Tap("Invite");
        Assert.True(Printed("analytics: friendsInvited {result=4}"));
        Assert.Equal(MessageCustom.instance.THANK_YOU_FOR_SHARING_I_ADDED_HEARTS + " 4", Text("NotificationText"));
        Assert.Equal("14", Text("StoreHearts"));
    }

    [Fact]
    public void ContinueMenuVideoAndInvitePauseTheCountdownAndResumeIt()
    {
        // With the first-time continue tutorial skipped and 1 heart, the run ends in the continue
        // menu. A finished video then adds 2 hearts, making 3.
        TutorialManager.isFirstTimeContinue = false;
        PlayerData.currentHearts = 1;
        Game();
        RunToCrashPast28();
        Tap("WatchAds");
        Assert.Equal(3, PlayerData.currentHearts);
        Advertisement.answer = ShowResult.Failed;
        Tap("WatchAds");
        Assert.Equal("The ad failed to be shown.", Text("NotificationText"));
        Tap("InviteFriends");
        // An invite without an account leaves the menu up after 3 s. Signed in with 2 friends, it
        // adds 2 hearts (5), and the menu outlasts 5.5 s while the notice is open. After OK the
        // countdown resumes and ends in game over.
        Wait(3);
        Assert.True(Active("ContinueMenu"));
        Facebook.SignIn(2);
        Tap("InviteFriends");
        Assert.Equal(5, PlayerData.currentHearts);
        Wait(5.5f);
        Assert.True(Active("ContinueMenu"));
        Tap("OK");
        Wait(5.5f);
        Assert.True(Active("GameOver"));
    }

    [Fact]
    public void ShareAnswersAndBringsTheUiBack()
    {
        Game();
        RunToEarlyCrash();
        Wait(4);
        // After an early crash scoring 5, share first asks to sign in. Signed in, it shares the
        // score and hides the UI, which comes back after 1.1 s.
        Tap("Share");
        Assert.True(Printed("analytics: fbShare {}"));
        Assert.Equal("Sign in to Facebook to share.", Text("NotificationText"));
        Facebook.SignIn(0);
        Tap("OK");
        Wait(0.5f);
        Tap("Share");
        Assert.True(Printed("facebook: shared \"I scored 5!\""));
        Assert.False(NotificationUI.instance.isEnableUI);
        Wait(1.1f);
        Assert.True(NotificationUI.instance.isEnableUI);
    }

    [Fact]
    public void GameOverLeaderboardShowsTheBoardWithTheNewBest()
    {
        Game();
        RunToEarlyCrash();
        Wait(4);
        // The game-over leaderboard button logs its analytics event and shows the board with the
        // run's 5 as best.
        Tap("GameOverLeaderboard");
        Assert.True(Printed("analytics: showLeaderboards {}"));
        Assert.True(Printed("leaderboard: YOUR_LEADERBOARD_ID best 5"));
    }
}
