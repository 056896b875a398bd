public static class Player_statistics
{
    public static int headshots_count;
    public static int apples_count;
    public static int arrows_count;

    public static int best_score;
    public static int total_headshots_count;
    public static int total_headshots_combo;
    public static int total_apples_count;
    public static int total_arrows_count;
    public static int total_accuracy;
    public static int total_kills;
    public static int total_deaths;
    public static int total_money_earned;

    public static int GetAccuracy() { return 0; }
    public static void ResetStatistics() { }
    public static void SetTotalValues(int money, int best) { }
}
