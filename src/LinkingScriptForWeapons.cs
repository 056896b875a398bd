using UnityEngine;

/// <summary>
/// Links each two-player archer to its player's weapon.
/// </summary>
public class LinkingScriptForWeapons : MonoBehaviour
{
    public static LinkingScriptForWeapons instance { get; private set; }

    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_1;
    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_2;

    void Awake()
    {
        instance = this;
    }
}
