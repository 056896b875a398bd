using UnityEngine;

public class BowShield : MonoBehaviour
{
    public bool is_active;
    public float life_time;
    public PlayerSkills playe_skills;

    public void Activate() { }
    public void MakeReflecting() { }
}
