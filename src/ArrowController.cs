/*
 * Drives a fired arrow. While it flies it turns to face its velocity. On a trigger hit it sticks
 * into ground, or into a Player or Enemy body part: it stops simulating, parents itself to the
 * part and passes the hit to that part's TakeHit. An arrow that has not stuck after three seconds
 * is destroyed by a DOTween delayed call. The Kill_all_arrow event destroys the arrow at any time.
 * isStack is the shared state: once it is true, Update stops rotating the arrow, triggers are
 * ignored and the timed destroy is skipped.
 */
using DG.Tweening;
using UnityEngine;
public class ArrowController : MonoBehaviour
{
	public bool isStack;
	public bool isFollowTrajectory;
	public Rigidbody2D bulletRigidbody;
	public Transform blade;
	public Transform point;
	public SpriteRenderer blade_spr_rnd;
	public GameObject test;
	public GameObject mini_explosion;
	/// <summary>
	/// Starts true. Send_Massage_Opponent_for_him_step clears it at most once, and every later call
	/// then does nothing.
	/// </summary>
	bool bool_Send_Massage_Opponent_for_him_step = true;
	public bool who_shot_this_arrow;
	void Start()
    {
		// Runs three seconds after Start. An arrow that has stuck by then stays in the scene until
		// Kill_all_arrow fires.
		DOVirtual.DelayedCall(3f, delegate
		{
			if (!isStack)
			{
				Send_Massage_Opponent_for_him_step();
				Object.Destroy(gameObject);
			}
		});
	}
	void Update()
	{
		// A resting arrow is skipped, so it keeps its last rotation instead of snapping to the
		// angle Atan2 returns for a zero vector.
		if (!isStack && isFollowTrajectory && bulletRigidbody.velocity.magnitude != 0f)
		{
			// MoveRotation takes degrees; a velocity of (1, 1) gives 45.
			float z = Mathf.Atan2(bulletRigidbody.velocity.y, bulletRigidbody.velocity.x) * Mathf.Rad2Deg;
			bulletRigidbody.MoveRotation(z);
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (isStack)
		{
			return;
		}
		// The tags are tested one after another rather than with else-if, but a collider has a
		// single tag, so at most one branch runs.
		if (other.tag == "Ground")
		{
			if (!isStack)
			{
				isStack = true;
				isFollowTrajectory = false;
			}
			// GetComponentInChildren checks this object before its children, so this disables the
			// first Collider2D found that way.
			GetComponentInChildren<Collider2D>().enabled = false;
			// Turning simulation off freezes the arrow where it touched the ground. The sorting
			// order of -2 draws the blade behind renderers with a higher order.
			bulletRigidbody.simulated = false;
			blade_spr_rnd.sortingOrder = -2;
			Send_Massage_Opponent_for_him_step();
		}
		if (other.tag == "Enemy")
		{
			CollideWithEnemy(other);
			Send_Massage_Opponent_for_him_step();
		}
		if (other.tag == "Player")
		{
			CollideWithPlayer(other);
			Send_Massage_Opponent_for_him_step();
		}
		if (other.tag == "Colliders_for_delete_arrow")
		{
			Send_Massage_Opponent_for_him_step();
		}
	}
	void CollideWithPlayer(Collider2D other)
	{
		// The trigger only says that a Player collider was touched. The linecast from the arrow's
		// origin to its point finds a Player-tagged collider on that segment and the exact hit
		// point. If the segment has no such collider, nothing sticks and the arrow flies on.
		RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].collider != null && hits[i].collider.tag == "Player")
			{
				if (!isStack)
				{
					isStack = true;
					isFollowTrajectory = false;
					GetComponentInChildren<Collider2D>().enabled = false;
				}
				bulletRigidbody.simulated = false;
				blade_spr_rnd.sortingOrder = -2;
				// Parenting to the hit collider makes the stuck arrow move with that body part.
				transform.SetParent(hits[i].collider.transform);
				// Requires a PlayerCriticalPoint on the hit collider. It gets the blade for
				// placing blood and the arrow's z rotation in degrees.
				hits[i].collider.GetComponent<PlayerCriticalPoint>().TakeHit(blade, bulletRigidbody.rotation);
				GameObject explosion = Object.Instantiate(mini_explosion, hits[i].point, transform.rotation);
				// The small explosion is removed after 0.04 seconds.
				Object.Destroy(explosion, 0.04f);
				break;
			}
		}
	}
	void CollideWithEnemy(Collider2D other)
	{
		// Same steps as CollideWithPlayer, but for Enemy-tagged colliders and their
		// EnemyCriticalPoint.
		RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, point.position);
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].collider != null && hits[i].collider.tag == "Enemy")
			{
				if (!isStack)
				{
					isStack = true;
					isFollowTrajectory = false;
					GetComponentInChildren<Collider2D>().enabled = false;
				}
				bulletRigidbody.simulated = false;
				blade_spr_rnd.sortingOrder = -2;
				transform.SetParent(hits[i].collider.transform);
				hits[i].collider.GetComponent<EnemyCriticalPoint>().TakeHit(blade, bulletRigidbody.rotation);
				GameObject explosion = Object.Instantiate(mini_explosion, hits[i].point, transform.rotation);
				Object.Destroy(explosion, 0.04f);
				break;
			}
		}
	}
	void CollideWithGround()
	{
		RaycastHit2D hit = Physics2D.CircleCast(blade.position, 0.12f, Vector2.zero);
		if (hit.collider == null)
		{
			transform.localScale *= 2f;
			Time.timeScale = 0f;
		}
		else if (hit.collider.tag == "Ground")
		{
			bulletRigidbody.simulated = false;
			blade_spr_rnd.sortingOrder = -2;
		}
	}
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the static event from calling an
		// arrow that is disabled or destroyed.
		Game_Send_Massage_Controller.Kill_all_arrow += Kill_arrow;
	}
	 
	void OnDisable()
	{
		Game_Send_Massage_Controller.Kill_all_arrow -= Kill_arrow;
	}
	void Kill_arrow()
	{
		Object.Destroy(gameObject);
	}
	void Send_Massage_Opponent_for_him_step()
	{
		// Clears the flag only when the scene status reports a first shot after a death and
		// who_shot_this_arrow is true. Otherwise the flag stays set.
		if (bool_Send_Massage_Opponent_for_him_step)
		{
			if (Assets.All_Scripts.Status_Scene.Inst.status_first_shot_after_dead)
			{
				if (who_shot_this_arrow)
				{
					bool_Send_Massage_Opponent_for_him_step = false;
				}
			}
		}
	} 
}
