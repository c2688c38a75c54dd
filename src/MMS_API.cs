/*
 * Routes each outcome of a rewarded ad, a store purchase or a Facebook invite to either the pause
 * menu's continue screen or the store menu, picked by isInContinueMenu when the answer arrives.
 * Awake publishes the instance and Start registers it with RewardAd, so RewardAd.instance must
 * exist by then. Purchases grant only when the store answers paid, and every failure also reaches
 * the player through NotificationUI.
 */
using UnityEngine;

/// <summary>
/// The game's one link to the ad, app-store and Facebook services for the store and the continue
/// menu. isInContinueMenu says which of the two screens gets the answer.
/// </summary>
public class MMS_API : MonoBehaviour, RewardAdHandler
{
    public static MMS_API instance;

    /// <summary>
    /// Read only inside the callbacks, so it must already hold the right screen when the ad,
    /// purchase or invite begins.
    /// </summary>
    public bool isInContinueMenu;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RewardAd.instance.setCallback(this);
    }

    /// <summary>
    /// A finished video grants 2 hearts on the screen that asked for it.
    /// </summary>
    public void rewardAdSuccess()
    {
        if (isInContinueMenu)
        {
            GameData.instance.IncreaseHearts(2);
            InGameUI.instance.PauseMenu.SendMessage("CallbackUpdateHeartData");
            // The countdown resumes after the ad whether it was watched or failed, as
            // rewardAdFailure does too.
            InGameUI.instance.PauseMenu.ContinueCountdown();
        }
        else
        {
            StoreMenuUI.instance.ShownAds();
        }
    }

    public void rewardAdFailure(string message)
    {
        NotificationUI.instance.AddNotification(message);
        if (isInContinueMenu)
            InGameUI.instance.PauseMenu.ContinueCountdown();
    }

    public void BuyHearts(int hearts)
    {
        // The product id is built from the count, so BuyHearts(5) asks the store for "hearts5".
        AppStore.Purchase("hearts" + hearts, paid =>
        {
            if (paid)
                StoreMenuUI.instance.BoughtHearts(hearts);
            else
                NotificationUI.instance.AddNotification("The purchase was not completed.");
        });
    }

    public void BuyNoAds()
    {
        AppStore.Purchase("noads", paid =>
        {
            if (paid)
            {
                // The no-ads purchase is saved in GameData before the store menu shows it.
                GameData.instance.setUserPurchasedAds();
                StoreMenuUI.instance.BoughtAds();
            }
            else
            {
                NotificationUI.instance.AddNotification("The purchase was not completed.");
            }
        });
    }

    public void InviteFriends()
    {
        // The attempt is logged before calling Facebook; friendsInvited then logs either the
        // friend count as text or the failure message.
        EventManager.fbInvite(0);
        Facebook.Invite(friends =>
        {
            EventManager.friendsInvited(friends.ToString());
            if (isInContinueMenu)
                InGameUI.instance.PauseMenu.facebookInvitesSucceeded(friends);
            else
                StoreMenuUI.instance.facebookInvitesSucceeded(friends);
        }, message =>
        {
            EventManager.friendsInvited(message);
            NotificationUI.instance.AddNotification(message);
            if (isInContinueMenu)
                InGameUI.instance.PauseMenu.facebookInviteFailed(message);
            else
                StoreMenuUI.instance.facebookInvitesFailed(message);
        });
    }

    public void Share(int score)
    {
        // A successful share does nothing here; only a failure reaches the player, as a
        // notification.
        Facebook.Share("I scored " + score + "!", () => { }, message => NotificationUI.instance.AddNotification(message));
    }
}
