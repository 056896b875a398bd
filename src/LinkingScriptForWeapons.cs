using UnityEngine;

public class LinkingScriptForWeapons : MonoBehaviour
{
    public static LinkingScriptForWeapons instance { get; private set; }

    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_1;
    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_2;
}
