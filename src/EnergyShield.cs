using DG.Tweening;
using UnityEngine;

/// <summary>
/// A shield raised for life_time. While it is up, the arrows that reach it are stopped; a
/// reflecting one sends them back instead.
/// </summary>
public class EnergyShield : MonoBehaviour
{
    public bool is_active;
    public float life_time;
    public PlayerSkills player_skills;
    protected bool reflecting;

    public void Activate()
    {
        is_active = true;
        DOVirtual.DelayedCall(life_time, () =>
        {
            is_active = false;
            Deactivated();
        });
    }

    protected virtual void Deactivated()
    {
        player_skills.EnergyShieldDeactivated();
    }

    public void MakeReflecting()
    {
        reflecting = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Rigidbody2D arrow = other.attachedRigidbody;
        if (!is_active || arrow == null || arrow.isKinematic)
            return;
        if (reflecting)
        {
            arrow.velocity = -arrow.velocity;
        }
        else
        {
            arrow.velocity = Vector2.zero;
            arrow.simulated = false;
        }
    }
}
