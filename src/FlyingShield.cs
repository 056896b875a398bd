using UnityEngine;

/// <summary>
/// A shield that circles the player while its object is active and stops arrows as the energy
/// shield does. ChangeDirection reverses its way round.
/// </summary>
public class FlyingShield : EnergyShield
{
    public float reload_time;
    public Transform player;
    public float radius = 3f;
    public float degrees_per_second = 180f;
    float angle;

    void OnEnable()
    {
        is_active = true;
    }

    void OnDisable()
    {
        is_active = false;
    }

    void Update()
    {
        angle += degrees_per_second * Time.deltaTime;
        transform.position = player.position + new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * radius;
    }

    public void ChangeDirection()
    {
        degrees_per_second = -degrees_per_second;
    }
}
