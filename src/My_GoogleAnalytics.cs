/*
 * Keeps one analytics object across scenes and turns game moments into events made of a category,
 * an action, a label and a value. The first instance wins, and later copies destroy themselves.
 */
using Analytics;
using UnityEngine;

/// <summary>
/// Persistent reporter of the game's analytics events.
/// </summary>
public class My_GoogleAnalytics : MonoBehaviour
{
    public static My_GoogleAnalytics Instance { get; private set; }

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Send_Score(int score)
    {
        // The score travels as the event value, with an empty label.
        AnalyticsService.LogEvent("Single game", "Score", string.Empty, score);
    }

    public void We_Showed_Button_Reward(bool twenty_coins_or_more)
    {
        // The label only records the caller's flag, split at 20 coins, and the value is always 0.
        AnalyticsService.LogEvent("Reward", "Showed reward button", twenty_coins_or_more ? "20 coins or more" : "less than 20 coins", 0);
    }

    public void Close_Multiplaer_Connection()
    {
        AnalyticsService.LogEvent("Multiplayer", "Close connection", string.Empty, 0);
    }

    public void Click_Play_Invitation()
    {
        AnalyticsService.LogEvent("Multiplayer", "Play invitation", string.Empty, 0);
    }
}
