/*
 * Fills the menu's statistics labels once at Start from the lifetime totals held in
 * Player_statistics; values that change later are not shown until the scene starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuStatistics : MonoBehaviour
{
    public Text best_score;
    public Text best_score_2;
    public Text headshots;
    public Text headshots_combo;
    public Text apples;
    public Text arrows;
    public Text accuracy;
    public Text kills;
    public Text deaths;
    public Text money_earned;

    void Start()
    {
        SetStatisticValues();
    }

    void SetStatisticValues()
    {
        Debug.Log("SetStatisticValues");
        Debug.Log("total_headshots_count= " + Player_statistics.total_headshots_count);
        best_score.text = "Best score: "+Player_statistics.best_score;
        // The second best-score label copies the first, prefix included, so both read the same
        // text.
        best_score_2.text = best_score.text;
        headshots.text = string.Empty + Player_statistics.total_headshots_count;
        headshots_combo.text = string.Empty + Player_statistics.total_headshots_combo;
        apples.text = string.Empty + Player_statistics.total_apples_count;
        arrows.text = string.Empty + Player_statistics.total_arrows_count;
        // The stored accuracy is shown with a percent sign appended, e.g. 72 becomes "72%".
        accuracy.text = string.Empty + Player_statistics.total_accuracy + "%";
        kills.text = string.Empty + Player_statistics.total_kills;
        deaths.text = string.Empty + Player_statistics.total_deaths;
        money_earned.text = string.Empty + Player_statistics.total_money_earned;
    }

   
}
