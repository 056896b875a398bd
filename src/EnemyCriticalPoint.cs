/*
 * Marks one hit zone on an enemy. TakeHit is called by a stuck arrow with the blade and the
 * arrow's angle. It applies this zone's damage to the shared EnemyHP, plays the zone's impact
 * sound and spawns blood at the blade.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyCriticalPoint : MonoBehaviour
{
	public EnemyHP hp;
	public float damage;
	public int sound_type;
	public GameObject[] blood_particles;
	public bool show_damage_effect;
	public ParticleSystem headshot;
	void Start()
    {
	}
	public void TakeHit(Transform blade, float arrow_z)
	{
		// True only for the hit that takes hp from above zero to zero or below, which is the
		// lethal one.
		if (hp.hp <= damage && hp.hp > 0f)
		{
			ShowDamegeEffect();
		}
		hp.TakeDamage(damage);
		hp.PlayImpactSound(sound_type);
		SpawnBlood(blade, arrow_z);
	}
	void SpawnBlood(Transform blade, float arrow_z)
	{
		GameObject blood = Object.Instantiate(blood_particles[UnityEngine.Random.Range(0, blood_particles.Length)], blade.position, transform.rotation);
		// The blood is turned by the arrow's angle about x and -90 about y, then parented so it
		// moves with this zone.
		blood.transform.rotation = Quaternion.Euler(new Vector3(arrow_z, -90f, 0f));
		blood.transform.SetParent(transform);
	}
	void ShowDamegeEffect()
	{
		if (!show_damage_effect)
		{
			return;
		}
		Vector2 pos = new Vector2(transform.position.x - 3f, transform.position.y + 1f);
		Object.Instantiate(headshot, pos, headshot.transform.rotation);
	}
}
