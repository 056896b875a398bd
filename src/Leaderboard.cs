using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public void IncludeScoreInLeaderboard(int b_qar, int b_qar_k) { }
}
