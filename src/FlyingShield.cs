using UnityEngine;

public class FlyingShield : MonoBehaviour
{
    public bool is_active;
    public float reload_time;

    public void ChangeDirection() { }
}
