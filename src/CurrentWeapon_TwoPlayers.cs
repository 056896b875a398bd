using UnityEngine;

/// <summary>
/// A player's current weapon: 0 is the plain bow; a special weapon has arrows_count arrows, and
/// when they run out the plain bow is back.
/// </summary>
public class CurrentWeapon_TwoPlayers : MonoBehaviour
{
    public int current_weapon_id;
    public int arrows_count;

    public void SpendArrow()
    {
        if (current_weapon_id == 0)
            return;
        arrows_count--;
        if (arrows_count <= 0)
        {
            arrows_count = 0;
            current_weapon_id = 0;
        }
    }
}
