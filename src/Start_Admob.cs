using UnityEngine;

public class Start_Admob : MonoBehaviour
{
    public static Start_Admob Instance { get; private set; }

    public bool RewardVideoIsLoaded() { return false; }
    public void ShowRewardVideo() { }
}
