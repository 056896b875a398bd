using UnityEngine;

namespace Assets.All_Scripts
{
    /// <summary>
    /// State shared between the scenes and the network code. The enemy starts alive, no search is
    /// running and this device plays the left side until a room says otherwise.
    /// </summary>
    public class Status_Scene
    {
        public static readonly Status_Scene Inst = new Status_Scene();

        public bool MainCamera_orientation = true;
        public bool status_first_shot_after_dead = true;
        public int count_load_level1_scene;
        public int score_left;
        public int score_right;
        public GameObject new_player_gameObj;
        public GameObject new_enemy_gameObj;
        public bool status_HP_player = true;
        public bool status_HP_enemy = true;
        public bool stat_exit_mainGame;
        public string what_is_this_scene = string.Empty;
        public bool status_order_invitation;
        public bool status_MatchMaking = true;
        public bool status_Close_mMatch;
        public bool status_create_inv_native_rezult;
    }
}
