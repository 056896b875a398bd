using GooglePlayGames;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public string leaderboard_id;

    /// <summary>
    /// Reports the best score, kept as a split pair, to the Play Games leaderboard.
    /// </summary>
    public void IncludeScoreInLeaderboard(int b_qar, int b_qar_k)
    {
        PlayGamesPlatform.Instance.ReportScore(b_qar + b_qar_k, leaderboard_id);
    }
}
