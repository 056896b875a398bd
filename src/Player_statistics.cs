/*
 * Holds the counters of one single-player run in static fields, which ResetStatistics zeroes, and
 * folds them into lifetime totals in PlayerPrefs through SetTotalValues. The total properties read
 * PlayerPrefs again on each access. Most totals are sums, while the best combo and the best score
 * keep the larger value.
 */
using UnityEngine;

/// <summary>
/// The counters of the current single-player run, and the lifetime totals kept in PlayerPrefs.
/// </summary>
public static class Player_statistics
{
    public static int headshots_count;
    public static int headshots_combo;
    public static int apples_count;
    public static int arrows_count;
    // Arrows that hit something; the accuracy is their share of the arrows released.
    public static int hits_count;
    public static int kills_count;

    public static int best_score => PlayerPrefs.GetInt("statistics_best_score");
    public static int total_headshots_count => PlayerPrefs.GetInt("total_headshots_count");
    public static int total_headshots_combo => PlayerPrefs.GetInt("total_headshots_combo");
    public static int total_apples_count => PlayerPrefs.GetInt("total_apples_count");
    public static int total_arrows_count => PlayerPrefs.GetInt("total_arrows_count");
    public static int total_accuracy => Accuracy(PlayerPrefs.GetInt("total_hits_count"), total_arrows_count);
    public static int total_kills => PlayerPrefs.GetInt("total_kills");
    public static int total_deaths => PlayerPrefs.GetInt("total_deaths");
    public static int total_money_earned => PlayerPrefs.GetInt("total_money_earned");

    static int Accuracy(int hits, int arrows)
    {
        // Integer percentage rounded down: 7 hits of 9 arrows gives 700 / 9 = 77, and no arrows
        // gives 0 instead of dividing by zero.
        return arrows == 0 ? 0 : hits * 100 / arrows;
    }

    public static int GetAccuracy()
    {
        return Accuracy(hits_count, arrows_count);
    }

    public static void ResetStatistics()
    {
        headshots_count = 0;
        headshots_combo = 0;
        apples_count = 0;
        arrows_count = 0;
        hits_count = 0;
        kills_count = 0;
    }

    /// <summary>
    /// Adds the finished run into the totals; the run ended with the player's death.
    /// </summary>
    public static void SetTotalValues(int money, int best)
    {
        Add("total_headshots_count", headshots_count);
        // The combo total keeps the record, not a sum: a stored 5 and a run combo of 3 stay 5.
        PlayerPrefs.SetInt("total_headshots_combo", Mathf.Max(total_headshots_combo, headshots_combo));
        Add("total_apples_count", apples_count);
        Add("total_arrows_count", arrows_count);
        Add("total_hits_count", hits_count);
        Add("total_kills", kills_count);
        // Each call counts one death, so calling it twice for one run counts two.
        Add("total_deaths", 1);
        Add("total_money_earned", money);
        PlayerPrefs.SetInt("statistics_best_score", Mathf.Max(best_score, best));
        // Writes all the changed keys to disk at once.
        PlayerPrefs.Save();
    }

    static void Add(string key, int value)
    {
        // A missing key reads as 0, so the first add stores the value itself.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + value);
    }
}
