using UnityEngine;

/// <summary>
/// A hit zone of the local archer: the twin of EnemyCriticalPoint, on PlayerHP.
/// </summary>
public class PlayerCriticalPoint : MonoBehaviour
{
    public PlayerHP hp;
    public float damage;
    public int sound_type;
    public GameObject[] blood_particles;
    public bool show_damage_effect;
    public ParticleSystem headshot;

    public void TakeHit(Transform blade, float arrow_z)
    {
        // The effect shows only for the hit that takes the last HP.
        if (show_damage_effect && hp.hp <= damage && hp.hp > 0f)
        {
            Vector2 pos = new Vector2(transform.position.x + 3f, transform.position.y + 1f);
            Instantiate(headshot, pos, headshot.transform.rotation);
        }
        hp.TakeDamage(damage);
        hp.PlayImpactSound(sound_type);
        GameObject blood = Instantiate(blood_particles[Random.Range(0, blood_particles.Length)], blade.position, transform.rotation);
        blood.transform.rotation = Quaternion.Euler(new Vector3(arrow_z, -90f, 0f));
        blood.transform.SetParent(transform);
    }
}
