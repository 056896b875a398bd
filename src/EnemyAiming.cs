/*
 * Animates an enemy archer that aims at the Player-tagged object and shoots over and over. Start
 * measures the arm geometry and begins a cycle. After 0.5 s, FindAngleAndPower picks a random
 * angle and computes the launch speed needed to reach the target. The Rotate coroutine then eases
 * arms, head, bow and bowstring to that angle and draw over 0.5 s. After another 0.5 s,
 * LaunchingArrow spawns an arrow pushed along the angle and starts the cycle again. KillEnemy sets
 * is_Dead, which the cycle's steps check, cancels the pending Invokes and lets the arm, bow and
 * arrow fall as physics bodies.
 */
using System.Collections;
using Assets.All_Scripts;
using UnityEngine;

public class EnemyAiming : MonoBehaviour
{
	public Transform R_arm;
	public Transform L_arm;
	public Transform R_arm_part;
	public Transform head;
	public Transform L_arm_part;
	public Transform bow;
	public Transform bow_point;
	Vector2 pos1;
	Vector2 pos2;
	Vector2 directionVector;
	public SpriteRenderer R_arm_spr_rnd;
	public LineRenderer bowstring;
	/// <summary>
	/// Ratio of the horizontal gap from right arm to left arm over the gap from left arm to bow
	/// point. It is measured once in Start; for example, gaps of 0.6 and 0.3 give k = 2.
	/// </summary>
	float k;
	public GameObject arrow;
	public GameObject bullet;
	Transform target;
	/// <summary>
	/// Rotate eases from previousAngle to angle. power is the launch speed found by
	/// FindAngleAndPower, and distance is the draw derived from it.
	/// </summary>
	float previousAngle;
	float angle;
	float power;
	float startTime;
	float offset;
	float distance;
	bool is_Dead;
	void Start()
	{
		float distanceOne = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
		float distanceTwo = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
		k = distanceOne / distanceTwo;
		// Requires a Player-tagged object to exist at Start; the first one found becomes the
		// target for every shot.
		target = GameObject.FindGameObjectWithTag("Player").transform;
		angle = 0f;
		// Three points make up the string: two tips and a middle point that RotateHandsAndBow
		// pulls back with the draw.
		bowstring.positionCount = 3;
		bowstring.sortingOrder = 3;
		StartShooting();
	}
	void StartShooting()
	{
		if (is_Dead)
		{
			return;
		}
		// Invoke looks the method up by this string, so it must match the method name exactly.
		Invoke("FindAngleAndPower", 0.5f);
	}
	void FindAngleAndPower()
	{
		if (is_Dead)
		{
			return;
		}
		arrow.SetActive(true);
		// Keeping the last angle lets the arms ease on from where they already are instead of
		// jumping.
		previousAngle = angle;
		arrow.SetActive(true);
		float x = target.position.x;
		float y = target.position.y;
		float x2 = transform.position.x;
		float y2 = transform.position.y;
		// The vector points from the target to this enemy. Asin of its normalized y gives that
		// line's slope in degrees, between -90 and 90.
		Vector2 direction = new Vector2(x2 - x, y2 - y);
		direction.Normalize();
		float target_angle = Mathf.Asin(direction.y) * Mathf.Rad2Deg;
		angle = Random.Range(-60f, target_angle - 5f);
		// Example: enemy at (0,0), target at (-10,0), angle -45. Then tan is -1,
		// flight_time_squared = 20/9.81 ≈ 2.04 and flight_time ≈ 1.43. power = -10/1.43/0.707 ≈
		// -9.9, so the velocity (power·cos, power·sin) is about (-7, 7). Over 1.43 s that covers x
		// = -10 and lands back at y = 0.
		float distance_x = x - x2;
		// From projectile motion with g = 9.81: flight_time_squared is the squared flight time
		// needed to reach the target's x at this angle. If the angle keeps the path from reaching
		// the target, it is negative and the Sqrt gives NaN.
		float flight_time_squared = 2f * (y2 + (x - x2) * Mathf.Tan(angle * Mathf.Deg2Rad) - y) / 9.81f;
		float flight_time = Mathf.Sqrt(flight_time_squared);
		power = distance_x / flight_time / Mathf.Cos(angle * Mathf.Deg2Rad);
		distance = power / 6f;
		if (distance > 6f)
		{
			distance = 6f;
		}
		// Rotate measures its 0 to 1 progress from this time.
		startTime = Time.time;
		StartCoroutine("Rotate");
	}
	IEnumerator Rotate()
	{
		Debug.Log("IEnumerator Rotate");
		if (is_Dead)
		{
			StopCoroutine("Rotate");
			yield return null;
		}
		// -500 is below any angle this class picks, so the loop body runs at least once.
		float current_angle = -500f;
		// The loop ends once the target angle is reached; after 0.5 seconds the factor is clamped to
		// 1 and the angle is set exactly, as Lerp in float may miss it by a last bit.
		while (current_angle != angle)
		{
			float progress = (Time.time - startTime) / 0.5f;
			if (progress > 1f)
			{
				progress = 1f;
			}
			current_angle = (progress < 1f) ? Mathf.Lerp(previousAngle, angle, progress) : angle;
			// The draw grows from 0 to its full value over the same 0.5 s as the turn.
			float current_distance = Mathf.Lerp(0f, distance, progress);
			RotateHandsAndBow(current_angle, current_distance);
			yield return null;
		}
		// Once aiming is finished, the arrow is held for 0.5 s before it is launched.
		Invoke("LaunchingArrow", 0.5f);
	}
	
	void RotateHandsAndBow(float a, float d)
	{
		if (is_Dead)
		{
			return;
		}
		// The head follows only aims within ±25 degrees. Beyond that it keeps its last rotation.
		if (a < 25f && a > -25f)
		{
			head.rotation = Quaternion.AngleAxis(a, Vector3.forward);
		}
		// The right arm's sprite is offset by -90 degrees. The next lines undo the offset so the
		// following math uses the real aim.
		a += -90f;
		R_arm.rotation = Quaternion.AngleAxis(a, Vector3.forward);
		a -= -90f;
		// By the law of sines with ratio k, this gives the left-arm angle that keeps both hands on
		// the bow. Asin gives NaN if |lineADistance_1| > 1.
		float lineADistance_1 = k * Mathf.Sin(a * Mathf.Deg2Rad);
		float angleN = Mathf.Asin(lineADistance_1) * Mathf.Rad2Deg;
		// angleK is the triangle's third angle. It is shifted by 90 degrees and negated to match
		// how the left arm is set up.
		float angleK = 180f - angleN - a;
		angleK -= 90f;
		L_arm.rotation = Quaternion.AngleAxis(-angleK, Vector3.forward);
		// Puts the hand at the bow point's height in R_arm's local space plus a fixed offset. A
		// quarter of the draw then pulls it back along y.
		offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
		R_arm_part.localPosition = new Vector2(0f, offset - d / 4f);
		// The forearm sprite is hidden while the hand sits above this local height.
		if (R_arm_part.localPosition.y > 0.029f)
		{
			R_arm_spr_rnd.enabled = false;
		}
		else
		{
			R_arm_spr_rnd.enabled = true;
		}
		bow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(90f + angleN)));
		// The string's middle point moves by the same quarter of the draw as the hand, so the
		// string stays at the hand.
		bowstring.SetPosition(1, new Vector3(-0.4f + d / 4f, 0.1f, 0f));
	}
	void LaunchingArrow()
	{
		if (is_Dead)
		{
			return;
		}
		// The held arrow is hidden. A separate bullet is spawned at its pose and pushed with a
		// force along (cos, sin) of the angle, scaled by power.
		arrow.SetActive(false);
		float x = Mathf.Cos(angle * Mathf.Deg2Rad);
		float y = Mathf.Sin(angle * Mathf.Deg2Rad);
		GameObject temp_bullet = Object.Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
		Vector2 force = new Vector2(x * 195f * power, y * 195f * power);
		temp_bullet.GetComponent<Rigidbody2D>().AddForce(force);
		Reset_R_arm_part();
		ResetBowString();
		// Starting the next shot here keeps the cycle going until is_Dead is set.
		StartShooting();
	}
	void ResetBowString()
	{
		Debug.Log("ResetBowString");
		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
		bowstring.SetPosition(1, new Vector3(-0.4f, 0.1f, 0f));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));
	}
	void Reset_R_arm_part()
	{
		float temp_offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
		R_arm_part.localPosition = new Vector2(0f, temp_offset);
		R_arm_spr_rnd.enabled = true;
	}
	public void KillEnemy()
	{
		Debug.Log("KillEnemy");
		is_Dead = true;
		CancelInvoke("FindAngleAndPower");
		CancelInvoke("LaunchingArrow");
		// Turning on the hand's rigidbody and hinge lets the arm swing loosely once the aim has
		// stopped.
		R_arm_part.GetComponent<Rigidbody2D>().simulated = true;
		R_arm_part.GetComponent<HingeJoint2D>().enabled = true;
		ResetBowString();
		R_arm_part.localPosition = new Vector2(0f, -0.76f);
		R_arm_spr_rnd.enabled = true;
		// The arrow and the bow are released after separate random delays of 0.1 to 0.3 s.
		Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
		Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
	}
	void PauseGame()
	{
		Time.timeScale = 0.2f;
	}
	void ReleaseBow()
	{
		bow.transform.SetParent(null);
		bow.GetComponent<Rigidbody2D>().simulated = true;
		// The bow inherits the left hand's velocity, so it leaves moving the way the hand was.
		bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
	}
	void ReleaseArrow()
	{
		arrow.transform.SetParent(null);
		arrow.GetComponent<Rigidbody2D>().simulated = true;
		arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
	} 
}
