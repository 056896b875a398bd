/*
 * Loads one rewarded video when the scene starts, and has ScoreController grant the reward once
 * the video reports it was watched.
 */
using Ads;
using UnityEngine;

public class Start_Admob : MonoBehaviour
{
    public static Start_Admob Instance { get; private set; }

    readonly RewardedVideo reward_video = new RewardedVideo();

    void Awake()
    {
        Instance = this;
        reward_video.OnRewarded += () => ScoreController.instance.GiveReward();
        reward_video.Load();
    }

    public bool RewardVideoIsLoaded()
    {
        return reward_video.IsLoaded;
    }

    public void ShowRewardVideo()
    {
        reward_video.Show();
    }
}
