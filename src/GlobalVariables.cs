using UnityEngine;

public static class GlobalVariables
{
    // Invitations are on until the player turns them off; Init_Controller keeps this default on
    // the first launch.
    public static bool invitation = true;
    public static bool is_exit_or_reload;
    public static bool sound = true;
    public static bool music = true;
    public static bool is_music_paused;
    public static int background_id;
    public static int deaths_from_first_enemy_count;
    public static bool player_potision = true;

    /// <summary>
    /// Reads a flag stored as 1 (true) or 0 (false).
    /// </summary>
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }
}
