using UnityEngine;

public class CurrentWeapon_TwoPlayers : MonoBehaviour
{
    public int current_weapon_id;

    public void SpendArrow() { }
}
