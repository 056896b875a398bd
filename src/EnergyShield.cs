using UnityEngine;

public class EnergyShield : MonoBehaviour
{
    public bool is_active;
    public float life_time;
    public PlayerSkills player_skills;

    public void Activate() { }
    public void MakeReflecting() { }
}
