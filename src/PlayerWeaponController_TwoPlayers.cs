using UnityEngine;

public class PlayerWeaponController_TwoPlayers : MonoBehaviour
{
    public int player_number;

    public void PlayLaunchingArrowSound() { }
    public void DeactivateEnergyShield() { }
}
