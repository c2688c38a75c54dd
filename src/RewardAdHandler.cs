/// <summary>
/// Receives the outcome of RewardAd.ShowRewardedAd.
/// </summary>
public interface RewardAdHandler
{
    void rewardAdSuccess();
    void rewardAdFailure(string message);
}
